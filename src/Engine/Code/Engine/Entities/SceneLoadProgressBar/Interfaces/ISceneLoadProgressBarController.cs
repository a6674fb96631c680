/*
 * Progress bar logic: binds to its logic unit, updates every frame, and is started by
 * Initialization.
 */
using Engine.Entities.SceneLoadProgressBar.Enums;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;

namespace Engine.Entities.SceneLoadProgressBar.Interfaces
{
    public interface ISceneLoadProgressBarController : ILogic<ESceneLoadProgressBarLogicUnit>, IUpdatable
    {
        void Initialization();
    }
}
