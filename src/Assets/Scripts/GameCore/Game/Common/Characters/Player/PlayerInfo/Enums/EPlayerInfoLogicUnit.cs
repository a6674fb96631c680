/*
 * Lists the operations a player info logic exchanges with its view. Each member is tagged with
 * LogicUnit and has an explicit value from 0 to 11, so adding a member does not renumber the
 * others.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo.Enums
{
    #region Usings

    using Engine.LBV.Components;

    #endregion

    public enum EPlayerInfoLogicUnit
    {
        /// <summary>
        /// The only member whose LogicUnit attribute carries a type, ITranslator; the other eleven
        /// carry none.
        /// </summary>
        [LogicUnit(typeof(Engine.PluginWrappers.Localization.Interfaces.ITranslator))]
        SetTranslator = 0,

        [LogicUnit]
        Retranslate = 1,

        [LogicUnit]
        SetNickname = 2,

        [LogicUnit]
        SetAlive = 3,

        [LogicUnit]
        SetKilled = 4,

        [LogicUnit]
        SetRank = 5,

        [LogicUnit]
        SetHpText = 6,

        [LogicUnit]
        SetHpBar = 7,

        [LogicUnit]
        SetArmorText = 8,

        [LogicUnit]
        SetArmorBar = 9,

        [LogicUnit]
        SetAliveTextState = 10,

        [LogicUnit]
        SetRankTextState = 11,
    }
}
