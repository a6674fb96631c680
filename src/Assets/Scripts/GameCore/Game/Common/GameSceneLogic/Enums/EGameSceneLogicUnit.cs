/*
 * Scene logic has one unit, ExitButtonPress, at value 0.
 */
namespace ShooterEngine.GameCore.Game.Common.GameSceneLogic.Enums
{
    #region Usings
    using Engine.LBV.Components;
    #endregion

    public enum EGameSceneLogicUnit
    {
        [LogicUnit]
        ExitButtonPress = 0,
    }
}
