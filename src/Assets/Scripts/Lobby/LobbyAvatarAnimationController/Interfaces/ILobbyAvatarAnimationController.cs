/*
 * Drives the lobby avatar's animations. It reacts to a weapon change, plays an animation of a
 * given type, and sets a boolean state for an animation type.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Lobby.LobbyAvatarAnimationController.Enums;

namespace ShooterEngine.GameCore.Lobby.LobbyAvatarAnimationController.Interfaces
{
    public interface ILobbyAvatarAnimationController : ILogic<ELobbyAvatarAnimationLogicUnit>
    {
        void OnWeaponChange();
        void PlayAnimation(EAnimationType animationType);
        void SetAnimationState(EAnimationType animationType, bool value);
    }
}
