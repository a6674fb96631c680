/*
 * Contract for the battle results window, which is a logic keyed by EBattleResultsLogicUnit, a
 * window and disposable. It is initialized with a player, is given a rank, reward and danger
 * delta, and announces opening and closing through events.
 */
namespace ShooterEngine.GameCore.Game.Common.BattleResults.Interfaces
{
    #region Usings
    using System;
    using Engine.Extensions.WindowController.Interfaces;
    using Engine.LBV.Interfaces;
    using ShooterEngine.GameCore.Game.Common.BattleResults.Enums;
    using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
    #endregion

    public interface IBattleResultsController : ILogic<EBattleResultsLogicUnit>, IWindow, IDisposable
    {
        #region Events

        event Action<bool> OnOpen;

        event Action OnClose;

        #endregion

        #region Properties

        bool IsOpen { get; }

        #endregion

        #region Public Methods

        void Initialize(IPlayer player);

        void SetRank(int rank);

        void SetReward(int reward);

        void SetDangerDelta(int dangerDelta);

        void SetDoubleRewardButtonState(bool state);

        void ShowDanger();

        #endregion
    }
}
