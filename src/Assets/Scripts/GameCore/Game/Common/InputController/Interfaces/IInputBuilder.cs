/*
 * Declares a disposable builder that sets up input for the player passed to BuildLocalPlayerInput.
 */
namespace ShooterEngine.GameCore.Game.Common.InputController.Interfaces
{
    #region Usings
    using System;

    using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
    #endregion

    public interface IInputBuilder : IDisposable
    {
        #region Public Methods

        void BuildLocalPlayerInput(IPlayer player);

        #endregion
    }
}
