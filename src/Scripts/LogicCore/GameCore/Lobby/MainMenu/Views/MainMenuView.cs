/*
 * Main menu view: forwards battle and bank clicks to the binder as payload-free events and answers
 * binder commands by fading the canvas group in or out or by enabling the battle button.
 * ShowWindow and CloseWindow only start a fade, and Update advances the fader every frame with the
 * frame's delta time.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.MainMenu.Enums;
using Unity.Components;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Lobby.MainMenu.Views
{
    public class MainMenuView : MonoBehaviour, IView<EMainMenuLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private Button      _battleGameButton;
        [SerializeField] private Button      _bankShowButton;

        private IBinder<EMainMenuLogicUnit> _binder;
        private CanvasGroupFader            _canvasGroupFader;

        private void Awake()
        {
            // Created in Awake so the fader exists before the first Update calls CustomUpdate on
            // it.
            _canvasGroupFader        = new CanvasGroupFader(_canvasGroup);
        }

        #region Binder

        public void BinderInitialize(IBinder<EMainMenuLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EMainMenuLogicUnit.CloseWindow,        CloseWindow);
            _binder.AddListenerObject(EMainMenuLogicUnit.ShowWindow,         ShowWindow);
            _binder.AddListenerObject(EMainMenuLogicUnit.SetBattleButtonState, SetBattleButtonState);

            _battleGameButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(EMainMenuLogicUnit.BattleButtonPressed, null);
            });
            _bankShowButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(EMainMenuLogicUnit.BankShowPressed, null);
            });
        }

        #endregion
        #region Update

        private void ShowWindow(object someObject)
        {
            _canvasGroupFader.StartShowFade();
        }

        private void CloseWindow(object someObject)
        {
            _canvasGroupFader.StartHideFade();
        }

        private void SetBattleButtonState(object someObject)
        {
            // The payload must be a boxed bool, as SetBattleButtonInteractable sends; null here
            // throws on unboxing.
            bool state = (bool)someObject;
            _battleGameButton.interactable = state;
        }

        private void Update()
        {
            _canvasGroupFader.CustomUpdate(Time.deltaTime);
        }
        #endregion
        #region OnDestroy

        public void OnDestroy()
        {
            // Null-safe because the view can be destroyed before any binder was assigned.
            _binder?.Dispose();
        }

        #endregion
    }
}
