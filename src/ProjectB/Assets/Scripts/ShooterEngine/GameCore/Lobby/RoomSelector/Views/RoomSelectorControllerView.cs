/*
 * Presents the room selector window. It parents room rows spawned by the controller under the
 * content object, toggles the no-rooms text, fades the canvas group in and out, and turns close
 * and create clicks into binder events for the controller. The fader is built in Awake and
 * advanced every frame in Update, and the binder is disposed along with the object.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.RoomSelector.Enums;
using UnityEngine;
using UnityEngine.UI;
using Unity.Components;

#pragma warning disable 0649

namespace ShooterEngine.GameCore.Lobby.RoomSelector.Views
{
    public class RoomSelectorControllerView : MonoBehaviour, IView<ERoomSelectorLogicUnit>
    {
        [SerializeField] private GameObject _content;
        [SerializeField] private Button _closeWindowButton;
        [SerializeField] private Button _createButton;
        [SerializeField] private Text _noRoomsFoundText;
        [SerializeField] private CanvasGroup _canvasGroup;

        private IBinder<ERoomSelectorLogicUnit> _binder;
        private CanvasGroupFader _canvasGroupFader;

        private void Awake()
        {
            _canvasGroupFader = new CanvasGroupFader(_canvasGroup);
        }

        public void BinderInitialize(IBinder<ERoomSelectorLogicUnit> binder)
        {
            _binder = binder;
            // Each controller event maps to one handler here, while the two buttons send events
            // the other way; both directions go through the same binder.
            _binder.AddListenerObject(ERoomSelectorLogicUnit.AttachRoom, AttachRoomView);
            _binder.AddListenerObject(ERoomSelectorLogicUnit.NoRoomsFoundShow, ShowNoRoomsFoundText);
            _binder.AddListenerObject(ERoomSelectorLogicUnit.NoRoomsFoundHide, HideNoRoomsFoundText);
            _binder.AddListenerObject(ERoomSelectorLogicUnit.ShowWindow, ShowWindow);
            _binder.AddListenerObject(ERoomSelectorLogicUnit.CloseWindow, CloseWindow);
            
            _closeWindowButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ERoomSelectorLogicUnit.CloseButtonPressed);
            });

            _createButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ERoomSelectorLogicUnit.CreateButtonPressed);
            });
        }

        private void AttachRoomView(object someObject)
        {
            // The payload is the pooled row GameObject sent with the controller's AttachRoom
            // event; SetParent keeps its world transform, so local scale is reset to one to undo
            // any scaling picked up from the new parent.
            var roomView = (GameObject) someObject;
            roomView.transform.SetParent(_content.transform);
            roomView.transform.localScale = Vector3.one;
        }

        private void ShowNoRoomsFoundText(object someObject)
        {
            _noRoomsFoundText.gameObject.SetActive(true);
        }

        private void HideNoRoomsFoundText(object someObject)
        {
            _noRoomsFoundText.gameObject.SetActive(false);
        }

        private void ShowWindow(object someObject)
        {
            _canvasGroupFader.StartShowFade();
        }

        private void CloseWindow(object someObject)
        {
            _canvasGroupFader.StartHideFade();
        }

        private void Update()
        {
            // The fader only moves while Update runs, so a fade needs this object to be active and
            // enabled.
            _canvasGroupFader.CustomUpdate(Time.deltaTime);
        }

        public void OnDestroy()
        {
            // Null-conditional because the object can be destroyed before BinderInitialize has
            // run.
            _binder?.Dispose();
        }
    }
}
#pragma warning restore 0649
