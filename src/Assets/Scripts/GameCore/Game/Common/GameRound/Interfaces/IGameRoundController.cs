/*
 * Declares the round controller. It is initialized with a game mode, advanced by CustomUpdate with
 * a delta time, told about application pause, and ended by GameOver. Completion callbacks are
 * added through AddOnComplete.
 */
namespace ShooterEngine.GameCore.Game.Common.GameRound.Interfaces
{
    using System;
    using Engine.Extensions.Unity.Interfaces;
    using Engine.LBV.Interfaces;
    using ShooterEngine.GameCore.Game.Common.GameRound.Enums;
    using ShooterEngine.General.Enums;

    public interface IGameRoundController : ILogic<EGameRoundLogicUnit>, IApplicationPauseListener, IDisposable
    {
        #region Properties

        bool RoundInProgress { get; }

        EGameMode CurrentGameMode { get; }

        #endregion

        #region Public Methods

        void Initialize(EGameMode currentGameMode);

        void AddOnComplete(Action action);

        /// <summary>
        /// Both level setters take params float[], so a call with no arguments passes an empty
        /// array.
        /// </summary>
        void SetTimeAnimationLevels(params float[] timeAnimationLevels);

        void SetTimeSoundsLevels(params float[] timeSoundsLevels);

        float GetTimePassed();

        void GameOver();

        void CustomUpdate(float deltaTime);

        #endregion
    }
}
