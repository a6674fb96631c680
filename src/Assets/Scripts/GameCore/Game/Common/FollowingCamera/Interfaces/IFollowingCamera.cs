/*
 * Declares a camera logic keyed by EFollowingCamera that is updated each frame through IUpdatable.
 * Follow takes the target Transform, and Stop takes nothing.
 */
namespace ShooterEngine.GameCore.Game.Common.FollowingCamera.Interfaces
{
    #region Usings
    using Engine.Extensions.Unity.Interfaces;
    using Engine.LBV.Interfaces;
    using ShooterEngine.GameCore.Game.Common.FollowingCamera.Enums;
    using UnityEngine;
    #endregion

    public interface IFollowingCamera : ILogic<EFollowingCamera>, IUpdatable
    {
        #region Public Methods

        void Follow(Transform target);

        void Stop();

        #endregion
    }
}
