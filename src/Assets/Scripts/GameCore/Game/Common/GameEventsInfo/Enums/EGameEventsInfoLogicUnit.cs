/*
 * The game events info logic has one unit, ShowInfoRow, at 0.
 */
namespace ShooterEngine.GameCore.Game.Common.GameEventsInfo.Enums
{
    #region Usings
    using Engine.LBV.Components;
    #endregion
   
    public enum EGameEventsInfoLogicUnit
    {
        [LogicUnit]
        ShowInfoRow = 0,
    }
}
