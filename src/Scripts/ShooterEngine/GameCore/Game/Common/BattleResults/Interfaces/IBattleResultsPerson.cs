/*
 * Contract for a per-person results panel keyed by EBattleResultsPersonLogicUnit: it is
 * initialized with a player, then shown or closed, and is disposable.
 */
namespace ShooterEngine.GameCore.Game.Common.BattleResults.Interfaces
{
    #region Usings
    using System;
    using Engine.LBV.Interfaces;
    using ShooterEngine.GameCore.Game.Common.BattleResults.Enums;
    using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
    #endregion

    public interface IBattleResultsPerson : ILogic<EBattleResultsPersonLogicUnit>, IDisposable
    {
        #region Public Methods

        void Initialize(IPlayer player);

        void Show();

        void Close();

        #endregion
    }
}
