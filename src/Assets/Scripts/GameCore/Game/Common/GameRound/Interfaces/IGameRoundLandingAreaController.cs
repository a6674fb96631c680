/*
 * Declares a landing area round controller with the same start, update, pause, completion and
 * GameOver members as IGameRoundController. It has no game mode, time levels or time passed, and
 * its logic is keyed by EGameRoundLandingAreaLogicUnit.
 */
namespace ShooterEngine.GameCore.Game.Common.GameRound.Interfaces
{
    using System;

    using Engine.Extensions.Unity.Interfaces;
    using Engine.LBV.Interfaces;
    using ShooterEngine.GameCore.Game.Common.GameRound.Enums;

    public interface IGameRoundLandingAreaController : ILogic<EGameRoundLandingAreaLogicUnit>, IApplicationPauseListener, IDisposable
    {
        #region Properties

        bool RoundInProgress { get; }

        #endregion

        #region Public Methods

        void Initialize();

        void AddOnComplete(Action action);

        void GameOver();

        void CustomUpdate(float deltaTime);

        #endregion
    }
}
