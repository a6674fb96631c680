/*
 * Commands for the lobby avatar animation: weapon change, setting a state, and playing an
 * animation.
 */
namespace ShooterEngine.GameCore.Lobby.LobbyAvatarAnimationController.Enums
{
    public enum ELobbyAvatarAnimationLogicUnit
    {
        OnWeaponChange,
        SetAnimationState,
        PlayAnimation,
    }
}
