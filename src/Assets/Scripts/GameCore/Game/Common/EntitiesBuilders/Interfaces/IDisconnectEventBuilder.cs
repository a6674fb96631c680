/*
 * Declares a disposable builder that Build binds to an IPlayer, plus a separate Disconnect call
 * that takes no arguments.
 */
namespace ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces
{
    #region Usings
    using System;
    using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
    #endregion

    public interface IDisconnectEventBuilder : IDisposable
    {
        #region Public Methods

        void Build(IPlayer player);

        void Disconnect();

        #endregion
    }
}
