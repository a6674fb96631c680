/*
 * A disposable binder whose BindEvents call takes no arguments.
 */
namespace ShooterEngine.GameCore.Game.Common.GameEventsInfo.Interfaces
{
    #region Usings
    using System;
    #endregion

    public interface IGameEventsBinder : IDisposable
    {
        #region Public Methods

        void BindEvents();

        #endregion
    }
}
