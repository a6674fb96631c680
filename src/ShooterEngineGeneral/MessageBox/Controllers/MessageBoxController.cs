/*
 * Logic side of a message box, linked to its view through an IBinder keyed by
 * EMessageBoxLogicUnit. ShowMessage and ShowRequestMessage store the caller's callback, then send
 * the view the texts, the action button state and Show, in that order. Button presses come back as
 * binder events: cancel plays a click and reports to the stored callback, and the action button
 * reports true. BinderInitialize must run before any Show call, since _binder is null until then.
 */
using System;
using Engine.Extensions.AudioController.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.General.MessageBox.Data;
using ShooterEngine.General.MessageBox.Enums;
using ShooterEngine.General.MessageBox.Interfaces;

namespace ShooterEngine.General.MessageBox.Controllers
{
    public class MessageBoxController : IMessageBox, ILogic<EMessageBoxLogicUnit>
    {
        private readonly IAudioController _audioController;
        private const string ClickSound = "click";
        private IBinder<EMessageBoxLogicUnit> _binder;
        /// <summary>
        /// Callbacks stay until a button press invokes and clears them. Close hides the box without
        /// touching them, and the next Show call of the same kind replaces them.
        /// </summary>
        private Action _onClose;
        private Action<bool> _onRequestClose;

        public MessageBoxController(IAudioController audioController)
        {
            _audioController = audioController;
        }
        
        public void BinderInitialize(IBinder<EMessageBoxLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EMessageBoxLogicUnit.CancelButtonPressed,
                o =>
                {
                    _audioController.AudioController2D.PlayOneSound(ClickSound);
                    
                    // Cancel serves both kinds of box: a plain box's onClose runs, and a request
                    // box's callback receives false. Clearing each one after its call keeps a
                    // later press from reporting it twice.
                    _onClose?.Invoke();
                    _onClose = null;
                    
                    _onRequestClose?.Invoke(false);
                    _onRequestClose = null;
                });
            
            _binder.AddListenerObject(EMessageBoxLogicUnit.ActionButtonPressed,
                o =>
                {
                    _audioController.AudioController2D.PlayOneSound(ClickSound);
                    
                    // Only the request callback is invoked here. A plain box hides its action
                    // button, so _onClose is left for cancel.
                    _onRequestClose?.Invoke(true);
                    _onRequestClose = null;
                });
        }

        public void ShowMessage(string caption, string message, Action onClose, string cancelButtonText)
        {
            _onClose = onClose;
            var messageBoxInfo = new MessageBoxInfo(caption, message, cancelButtonText);
            _binder.InvokeEvent(EMessageBoxLogicUnit.SetMessageData, messageBoxInfo);
            _binder.InvokeEvent(EMessageBoxLogicUnit.SetActionButtonState, false);
            _binder.InvokeEvent(EMessageBoxLogicUnit.Show);
        }
        
        public void ShowRequestMessage(string caption, string message, Action<bool> onClose, string actionButtonText, string cancelButtonText)
        {
            _onRequestClose = onClose;
            var messageBoxInfo = new MessageBoxRequestInfo(caption, message, cancelButtonText, actionButtonText);
            _binder.InvokeEvent(EMessageBoxLogicUnit.SetRequestMessageData, messageBoxInfo);
            _binder.InvokeEvent(EMessageBoxLogicUnit.SetActionButtonState, true);
            _binder.InvokeEvent(EMessageBoxLogicUnit.Show);
        }
        
        public void Close()
        {
            _binder.InvokeEvent(EMessageBoxLogicUnit.Hide);
        }
    }
}
