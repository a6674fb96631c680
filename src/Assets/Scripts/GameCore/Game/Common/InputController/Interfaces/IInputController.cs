/*
 * Declares the input controller: a disposable logic keyed by EInputLogicUnit. It holds a
 * sensitivity value named Sensetive, cursor and input lock switches and a reset. Listeners
 * register per EInputEvents member, with a plain Action for buttons and an Action<Vector2> for
 * axes.
 */
namespace ShooterEngine.GameCore.Game.Common.InputController.Interfaces
{
    #region Usings
    using System;
    using Engine.LBV.Interfaces;
    using ShooterEngine.GameCore.Game.Common.InputController.Enums;
    using UnityEngine;
    #endregion

    public interface IInputController : ILogic<EInputLogicUnit>, IDisposable
    {
        #region Properties

        float Sensetive { get; }

        #endregion

        #region Public Methods

        void SetCursorLockState(bool isLocked);

        void SetInputLockState(bool isLocked);

        void SetSensetive(float sensetive);

        void ResetControlls();

        void SubscribeChangeLockState(Action<bool> changeLockStateAction);

        void SubscribeButtons(EInputEvents inputEvent, Action callback);

        void SubscribeAxis(EInputEvents inputEvent, Action<Vector2> callback);

        /// <summary>
        /// Each UnSubscribe method takes the same arguments as its Subscribe partner, so a caller
        /// keeps the delegate it subscribed in order to remove it. UnSubscribeAll needs none.
        /// </summary>
        void UnSubscribeChangeLockState(Action<bool> changeLockStateAction);

        void UnSubscribeButtons(EInputEvents inputEvent, Action callback);

        void UnSubscribeAxis(EInputEvents inputEvent, Action<Vector2> callback);

        void UnSubscribeAll();

        #endregion
    }
}
