/*
 * Plays lobby avatar animations on an Animator when the bound logic sends PlayAnimation, and
 * disposes the binder when destroyed.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Lobby.LobbyAvatarAnimationController.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Lobby.LobbyAvatarAnimationController.Views
{
#pragma warning disable 0649
    public class LobbyAvatarAnimationView : MonoBehaviour, IView<ELobbyAvatarAnimationLogicUnit>
    {
        [SerializeField] private Animator _animator;

        private IBinder<ELobbyAvatarAnimationLogicUnit> _binder;

        public void BinderInitialize(IBinder<ELobbyAvatarAnimationLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ELobbyAvatarAnimationLogicUnit.PlayAnimation, PlayAnimation);
        }

        private void PlayAnimation(object someObject)
        {
            // The payload must be a boxed EAnimationType; its member name is used as the trigger
            // name, so EAnimationType.Jump fires the Animator trigger "Jump".
            _animator.SetTrigger(((EAnimationType) someObject).ToString());
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
