/*
 * Unity view of the message box, driven by binder events from the logic side. BinderInitialize
 * wires each logic event to a handler that fills texts, toggles the action button, or shows or
 * hides the box. It also wires the three buttons to send press events back. Each button hides the
 * box itself after raising its event.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.General.MessageBox.Data;
using ShooterEngine.General.MessageBox.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.General.MessageBox.Views
{
    public class MessageBoxControllerView : MonoBehaviour, IView<EMessageBoxLogicUnit>
    {
        [SerializeField] private GameObject _messageBox;
        [SerializeField] private Button _actionButton;
        [SerializeField] private Button _cancelButton;
        [SerializeField] private Button _closeButton;
        [SerializeField] private Text _captionText;
        [SerializeField] private Text _messageText;
        
        [SerializeField] private Text _cancelButtonText;
        [SerializeField] private Text _actionButtonText;

        private IBinder<EMessageBoxLogicUnit> _binder;

        public void BinderInitialize(IBinder<EMessageBoxLogicUnit> binder)
        {
            _binder = binder;
            // Handlers cast their payload directly, so each event must carry the type its handler
            // expects: MessageBoxInfo, MessageBoxRequestInfo or bool. Any other payload throws
            // InvalidCastException.
            _binder.AddListenerObject(EMessageBoxLogicUnit.SetMessageData, SetMessageData);
            _binder.AddListenerObject(EMessageBoxLogicUnit.SetRequestMessageData, SetRequestMessageData);
            _binder.AddListenerObject(EMessageBoxLogicUnit.SetActionButtonState, SetActionButtonState);
            _binder.AddListenerObject(EMessageBoxLogicUnit.Show, Show);
            _binder.AddListenerObject(EMessageBoxLogicUnit.Hide, Hide);
            
            _actionButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(EMessageBoxLogicUnit.ActionButtonPressed);
                // The press event is raised before hiding, so the logic side's callbacks run while
                // the box is still active.
                Hide(null);
            });
            _cancelButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(EMessageBoxLogicUnit.CancelButtonPressed);
                Hide(null);
            });
            // The close button raises the same event as cancel, so the logic side cannot tell the
            // two apart.
            _closeButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(EMessageBoxLogicUnit.CancelButtonPressed);
                Hide(null);
            });
        }

        private void SetMessageData(object someObject)
        {
            var info              = (MessageBoxInfo) someObject;
            
            _captionText.text       = info.Caption;
            _messageText.text       = info.Message;
            // The action button's text is left as it was, since the plain box hides that button.
            _cancelButtonText.text  = info.CancelButtonText;
        }
        
        private void SetRequestMessageData(object someObject)
        {
            var info              = (MessageBoxRequestInfo) someObject;
            
            _captionText.text       = info.Caption;
            _messageText.text       = info.Message;
            _cancelButtonText.text  = info.CancelButtonText;
            _actionButtonText.text  = info.ActionButtonText;
        }
        
        private void SetActionButtonState(object someObject)
        {
            _actionButton.gameObject.SetActive((bool)someObject);
        }

        private void Show(object someObject)
        {
            _messageBox.SetActive(true);
            // Moving the box to the end of its parent's children draws it above its sibling UI
            // elements.
            _messageBox.transform.SetAsLastSibling();
        }

        private void Hide(object someObject)
        {
            _messageBox.SetActive(false);
        }

        public void OnDestroy()
        {
            // The null-conditional call covers an object destroyed before BinderInitialize set the
            // binder.
            _binder?.Dispose();
        }
    }
}
