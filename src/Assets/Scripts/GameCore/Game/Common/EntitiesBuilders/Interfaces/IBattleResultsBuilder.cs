/*
 * Declares a disposable builder for battle results whose single Build call takes no arguments.
 */
namespace ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces
{
    #region Usings
    using Engine.LBV.Interfaces;
    using System;
    using ShooterEngine.GameCore.Game.Common.Inventory;
    #endregion

    public interface IBattleResultsBuilder : IDisposable
    {
        #region Public Methods

        void Build();

        #endregion

    }
}
