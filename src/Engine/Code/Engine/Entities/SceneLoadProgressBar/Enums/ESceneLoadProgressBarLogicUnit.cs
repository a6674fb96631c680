/*
 * Defines the only progress bar logic unit, SetProgress, with a float payload.
 */
using Engine.LBV.Components;

namespace Engine.Entities.SceneLoadProgressBar.Enums
{
    public enum ESceneLoadProgressBarLogicUnit
    {
        [LogicUnit(typeof(float))] SetProgress
    }
}
