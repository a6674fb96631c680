/*
 * Declares a disposable, per-frame updated game mode state, set up by Initialize with the local
 * player. IGameModeStateBuilder returns this type.
 */
namespace ShooterEngine.GameCore.Game.Common.Interfaces
{
    #region Usings
    using System;
    using Engine.Extensions.Unity.Interfaces;
    using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
    #endregion

    public interface IGameModeState : IDisposable, IUpdatable
    {
        #region Public Methods

        void Initialize(IPlayer localPlayer);

        #endregion
    }
}
