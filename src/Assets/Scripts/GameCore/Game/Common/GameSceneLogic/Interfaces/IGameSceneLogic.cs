/*
 * Declares the scene logic keyed by EGameSceneLogicUnit, which also hears application quit. Exit
 * is split into RequestExitGame and ExitGame, and OnExit is declared for listeners.
 */
namespace ShooterEngine.GameCore.Game.Common.GameSceneLogic.Interfaces
{
    #region Usings
    using System;
    using Engine.Extensions.Unity.Interfaces;
    using Engine.LBV.Interfaces;
    using ShooterEngine.GameCore.Game.Common.GameSceneLogic.Enums;
    #endregion

    public interface IGameSceneLogic : ILogic<EGameSceneLogicUnit>, IApplicationQuitListener
    {
        #region Events
        event Action OnExit;
        #endregion

        #region Public Methods

        void RequestExitGame();

        void ExitGame();

        #endregion
    }
}
