/*
 * Declares the game events info logic. Event icons are loaded by a separate call, each
 * GameEventInfo goes through DrawEvent, and ClearAll takes no arguments.
 */
namespace ShooterEngine.GameCore.Game.Common.GameEventsInfo.Interfaces
{
    #region Usings
    using Engine.LBV.Interfaces;
    using ShooterEngine.GameCore.Game.Common.GameEventsInfo.Data;
    using ShooterEngine.GameCore.Game.Common.GameEventsInfo.Enums;
    #endregion

    public interface IGameEventsInfoController : ILogic<EGameEventsInfoLogicUnit>
    {
        #region Public Methods

        void LoadGameEventIcons();

        void DrawEvent(GameEventInfo gameEvent);

        void ClearAll();

        #endregion
    }
}
