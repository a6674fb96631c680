/*
 * Commands for the room creator window. They cover the create, close, deathmatch and survival
 * button presses, and setting the state of its buttons and input field. Others show and close the
 * window, set the current mode text, and set the translator or retranslate.
 */
namespace ShooterEngine.GameCore.Lobby.RoomCreator.Enums
{
    public enum ERoomCreatorLogicUnit
    {
        CreateRoomButtonPressed,
        CloseButtonPressed,
        SetCurrentModeText,
        CreateRoomButtonSetState,
        InputFieldSetState,
        DeathmatchButtonSetState,
        SurvivalButtonSetState,
        ShowWindow,
        CloseWindow,
        DeathmatchButtonPressed,
        SurvivalButtonPressed,
        SetTranslator,
        Retranslate,
    }
}
