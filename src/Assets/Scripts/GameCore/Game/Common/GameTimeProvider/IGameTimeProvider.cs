/*
 * Declares a disposable game clock. Initialize is paired with IsInitialized, which callers can
 * check before reading the float GameTime.
 */
namespace ShooterEngine.GameCore.Game.Common.GameTimeProvider
{
    #region Usings
    using System;
    #endregion

    public interface IGameTimeProvider : IDisposable
    {
        #region Properties

        bool IsInitialized { get; }

        float GameTime { get; }

        #endregion

        #region Public Methods

        void Initialize();

        #endregion
    }
}
