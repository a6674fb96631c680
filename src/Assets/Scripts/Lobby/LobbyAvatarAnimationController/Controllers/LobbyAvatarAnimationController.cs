/*
 * Logic side of lobby avatar animation: each public method forwards its request to the view as a
 * LogicUnit message, and the class registers no listeners of its own. BinderInitialize must be
 * called before any of them, since they all use _binder.
 */
using System.Collections.Generic;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Lobby.LobbyAvatarAnimationController.Enums;
using ShooterEngine.GameCore.Lobby.LobbyAvatarAnimationController.Interfaces;

namespace ShooterEngine.GameCore.Lobby.LobbyAvatarAnimationController.Controllers
{
    public class LobbyAvatarAnimationController : ILobbyAvatarAnimationController
    {
        private IBinder<ELobbyAvatarAnimationLogicUnit> _binder;

        public void BinderInitialize(IBinder<ELobbyAvatarAnimationLogicUnit> binder)
        {
            _binder = binder;
        }

        public void OnWeaponChange()
        {
            _binder.InvokeEvent(ELobbyAvatarAnimationLogicUnit.OnWeaponChange);
        }

        public void PlayAnimation(EAnimationType animationType)
        {
            _binder.InvokeEvent(ELobbyAvatarAnimationLogicUnit.PlayAnimation, animationType);
        }

        public void SetAnimationState(EAnimationType animationType, bool value)
        {
            // Type and flag travel together as one KeyValuePair payload.
            _binder.InvokeEvent(ELobbyAvatarAnimationLogicUnit.SetAnimationState, new KeyValuePair<EAnimationType, bool>(animationType, value));
        }
    }
}
