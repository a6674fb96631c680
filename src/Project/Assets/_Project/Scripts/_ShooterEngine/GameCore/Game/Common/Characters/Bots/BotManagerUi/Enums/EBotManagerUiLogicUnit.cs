/*
 * Names the bot manager UI logic units: add, remove one or all bots, set the bot count, button
 * states and translator, and retranslate.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.BotManagerUi.Enums
{
    public enum EBotManagerUiLogicUnit
    {
        AddBot,
        RemoveBot,
        RemoveAllBots,
        SetNumberOfBots,
        SetButtonsActiveState,
        SetTranslator,
        Retranslate
    }
}
