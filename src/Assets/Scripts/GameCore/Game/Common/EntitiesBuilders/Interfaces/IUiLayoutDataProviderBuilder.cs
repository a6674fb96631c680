/*
 * A disposable builder for the UI layout data provider, with one parameterless Build.
 */
namespace ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces
{
    #region Usings
    using System;
    #endregion

    public interface IUiLayoutDataProviderBuilder : IDisposable
    {
        #region Public Methods

        void Build();

        #endregion
    }
}
