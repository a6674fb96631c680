/*
 * Lobby tab strip view: each window button reports its ELobbyWindowType through the binder, and
 * each coming-soon button reports CommingSoonPressed with no payload. Once BinderInitialize has
 * wired these clicks, the logic side drives the view back through the same binder with Open, Close
 * and SelectButton. The stored binder is the only shared state and is disposed when the object is
 * destroyed.
 */
using System;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.Enums;
using ShooterEngine.GameCore.Lobby.LobbyWindows.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Lobby.LobbyWindows.Views
{
    /// <summary>
    /// Serializable pair, set in the Inspector, that ties one button to the window type its click
    /// reports.
    /// </summary>
    [Serializable]
    public class LobbyWindowButton
    {
        public ELobbyWindowType LobbyWindowType;
        public Button           Button;
    }

    public class LobbyWindowsView : MonoBehaviour, IView<ELobbyWindowsLogicUnit>
    {
        [SerializeField] private CanvasGroup           _canvasGroup;
        [SerializeField] private LobbyWindowButton[]   _windowButtons;
        [SerializeField] private Button[]              _commingSoonButtons;

        private IBinder<ELobbyWindowsLogicUnit> _binder;

        #region Binder

        public void BinderInitialize(IBinder<ELobbyWindowsLogicUnit> binder)
        {
            _binder = binder;
            foreach (LobbyWindowButton lobbyWindowButton in _windowButtons)
            {
                // In C# each foreach iteration gets its own loop variable, so every lambda
                // captures its own entry and reports that entry's type, not the last one's.
                lobbyWindowButton.Button.onClick.AddListener(() =>
                {
                    _binder.InvokeEvent(ELobbyWindowsLogicUnit.SelectButtonPressed, lobbyWindowButton.LobbyWindowType);
                });
            }

            foreach (Button commingSoonButton in _commingSoonButtons)
            {
                commingSoonButton.onClick.AddListener(() =>
                {
                    _binder.InvokeEvent(ELobbyWindowsLogicUnit.CommingSoonPressed, null);
                });
            }
            

            _binder.AddListenerObject(ELobbyWindowsLogicUnit.SelectButton, SelectButton);
            _binder.AddListenerObject(ELobbyWindowsLogicUnit.Open,         Open);
            _binder.AddListenerObject(ELobbyWindowsLogicUnit.Close,        Close);

        }

        #endregion
        #region Update

        private void Open(object someObject)
        {
            _canvasGroup.alpha = 1;
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
        }
        private void Close(object someObject)
        {
            // Turning off raycast blocking lets clicks pass through the hidden group to whatever
            // lies beneath it.
            _canvasGroup.alpha = 0;
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
        }

        private void SelectButton(object someObject)
        {
            // The payload must be a boxed ELobbyWindowType; null or any other type throws at this
            // unboxing.
            ELobbyWindowType selectWindowType = (ELobbyWindowType)someObject;
            foreach (LobbyWindowButton lobbyWindowButton in _windowButtons)
            {
                // Disables only buttons whose type matches the selection, so the current tab can't
                // be pressed again while the rest stay clickable.
                lobbyWindowButton.Button.interactable = !(lobbyWindowButton.LobbyWindowType == selectWindowType);
            }
        }

        #endregion
        #region OnDestroy

        public void OnDestroy()
        {
            // The null check covers a view destroyed before BinderInitialize ran.
            _binder?.Dispose();
        }

        #endregion
    }
}
