/*
 * Unity panel for choosing a game mode, linked to its controller through a binder keyed by
 * ESelectModeLogicUnit. Clicks on its buttons are raised as press units, and units from the
 * controller fade the panel in or out or toggle each mode's area object. Awake builds the fader
 * from the serialized canvas group, and Update advances it every frame, so fades started by Show
 * or Close run over time rather than at once. OnDestroy disposes the binder.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.SelectMode.Enums;
using Unity.Components;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Lobby.SelectMode.Views
{
    public class SelectModeView : MonoBehaviour, IView<ESelectModeLogicUnit>
    {
        [SerializeField]
        private CanvasGroup _canvasGroup = null;
        [SerializeField]
        private Button _survivalButton = null;
        [SerializeField]
        private Button _deathmatchButton = null;
        [SerializeField]
        private Button _polygonButton = null;
        [SerializeField]
        private Button _closeButton = null;
        [SerializeField]
        private Button _closeAreaButton = null;

        [SerializeField]
        private GameObject _polygonModeAreaObject = null;
        [SerializeField]
        private GameObject _survivalModeAreaObject = null;
        [SerializeField]
        private GameObject _deathmatchModeAreaObject = null;

        /// <summary>
        /// Created in Awake; Show, Close and Update all use it, so they rely on Awake having run
        /// first.
        /// </summary>
        private CanvasGroupFader _canvasGroupFader;

        private IBinder<ESelectModeLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESelectModeLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(ESelectModeLogicUnit.Show, Show);
            _binder.AddListenerObject(ESelectModeLogicUnit.Close, Close);
            _binder.AddListenerObject(ESelectModeLogicUnit.SetPolygonModeVisible, SetPolygonModeVisible);
            _binder.AddListenerObject(ESelectModeLogicUnit.SetDeathmatchModeVisible, SetDeathmatchModeVisible);
            _binder.AddListenerObject(ESelectModeLogicUnit.SetSurvivalModeVisible, SetSurvivalModeVisible);

            _survivalButton.onClick.AddListener(OnSurvivalButtonClick);
            _deathmatchButton.onClick.AddListener(OnDeathmatchButtonClick);
            _polygonButton.onClick.AddListener(OnPolygonButtonClick);
            // The close button and the close area both raise the same unit, so the controller
            // treats them identically.
            _closeButton.onClick.AddListener(() => { _binder.InvokeEvent(ESelectModeLogicUnit.CloseButtonPress); });
            _closeAreaButton.onClick.AddListener(() => { _binder.InvokeEvent(ESelectModeLogicUnit.CloseButtonPress); });
        }

        /// <summary>
        /// After raising the press, disables all three mode buttons so further clicks cannot raise
        /// another start request; nothing in this class turns them back on.
        /// </summary>
        private void OnSurvivalButtonClick()
        {
            _binder.InvokeEvent(ESelectModeLogicUnit.SurvivalButtonPress);
            _survivalButton.interactable = false;
            _deathmatchButton.interactable = false;
            _polygonButton.interactable = false;
        }

        private void OnDeathmatchButtonClick()
        {
            _binder.InvokeEvent(ESelectModeLogicUnit.DeathmatchButtonPress);
            _survivalButton.interactable = false;
            _deathmatchButton.interactable = false;
            _polygonButton.interactable = false;
        }

        private void OnPolygonButtonClick()
        {
            _binder.InvokeEvent(ESelectModeLogicUnit.PolygonButtonPress);
            _survivalButton.interactable = false;
            _deathmatchButton.interactable = false;
            _polygonButton.interactable = false;
        }

        private void Awake()
        {
            _canvasGroupFader = new CanvasGroupFader(_canvasGroup);
        }

        /// <summary>
        /// The payload is unboxed to bool, so any other type throws InvalidCastException, and a
        /// null throws NullReferenceException. The controller's SetGameModeVisible always sends a
        /// bool.
        /// </summary>
        private void SetPolygonModeVisible(object someObject)
        {
            var isVisible = (bool)someObject;

            _polygonModeAreaObject.SetActive(isVisible);
        }
        private void SetDeathmatchModeVisible(object someObject)
        {
            var isVisible = (bool)someObject;

            _deathmatchModeAreaObject.SetActive(isVisible);
        }
        private void SetSurvivalModeVisible(object someObject)
        {
            var isVisible = (bool)someObject;

            _survivalModeAreaObject.SetActive(isVisible);
        }

        /// <summary>
        /// Only starts the fade; it progresses as Update feeds the fader each frame's elapsed time.
        /// </summary>
        private void Show(object someObject)
        {
            _canvasGroupFader.StartShowFade();
        }

        private void Close(object someObject)
        {
            _canvasGroupFader.StartHideFade();
        }

        private void Update()
        {
            _canvasGroupFader.CustomUpdate(Time.deltaTime);
        }

        /// <summary>
        /// Null-conditional because the view may be destroyed before BinderInitialize has been
        /// called.
        /// </summary>
        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
