/*
 * Sends the jump and shot button clicks to logic as JumpFromView and ShotFromView messages, and
 * disposes the binder when destroyed.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.LobbyAvatarInputController.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Lobby.LobbyAvatarInputController.Views
{
#pragma warning disable 0649
    public class LobbyAvatarInputView : MonoBehaviour, IView<ELobbyAvatarInputLogicUnit>
    {
        [SerializeField] private Button _jumpButton;
        [SerializeField] private Button _shotButton;

        private IBinder<ELobbyAvatarInputLogicUnit> _binder;

        public void BinderInitialize(IBinder<ELobbyAvatarInputLogicUnit> binder)
        {
            _binder = binder;
            // Listeners are added on every BinderInitialize call, so binding twice would send each
            // message twice per click.
            _jumpButton.onClick.AddListener(() => { _binder.InvokeEvent(ELobbyAvatarInputLogicUnit.JumpFromView); });
            _shotButton.onClick.AddListener(() => { _binder.InvokeEvent(ELobbyAvatarInputLogicUnit.ShotFromView); });
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
