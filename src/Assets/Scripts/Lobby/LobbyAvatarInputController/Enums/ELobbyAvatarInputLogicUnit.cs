/*
 * Commands for the lobby avatar input: the skin model, its weapon cooldown, and jump and shot from
 * the view.
 */
namespace ShooterEngine.GameCore.Lobby.LobbyAvatarInputController.Enums
{
    public enum ELobbyAvatarInputLogicUnit
    {
        SetCurrentSkinModel,
        SetCurrentSkinWeaponCooldown,
        JumpFromView,
        ShotFromView,
    }
}
