/*
 * Unity view for the login screen that talks to its logic only through an IBinder keyed by
 * ELoginLogicUnit. Pressing the login button sends the current nickname text as the event payload.
 * The logic drives the view back through object-typed listeners for the error text,
 * interactability and nickname text. The binder is disposed when the GameObject is destroyed.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Login.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Login.Views
{
    public class LoginControllerView : MonoBehaviour, IView<ELoginLogicUnit>
    {
        [SerializeField] private InputField _nicknameInputField;
        [SerializeField] private Button _loginButton;
        [SerializeField] private Text _errorText;
        private IBinder<ELoginLogicUnit> _binder;

        public void BinderInitialize(IBinder<ELoginLogicUnit> binder)
        {
            _binder = binder;
            // The nickname is read when the button is pressed, not when the listener is added.
            _loginButton.onClick.AddListener(() => _binder.InvokeEvent(ELoginLogicUnit.LoginButtonPress,
                _nicknameInputField.text));
            _binder.AddListenerObject(ELoginLogicUnit.ShowErrorText, ShowErrorText);
            _binder.AddListenerObject(ELoginLogicUnit.HideErrorText, HideErrorText);
            _binder.AddListenerObject(ELoginLogicUnit.LoginButtonSetState, LoginButtonSetState);
            _binder.AddListenerObject(ELoginLogicUnit.NicknameInputFieldSetState, NicknameInputFieldSetState);
            _binder.AddListenerObject(ELoginLogicUnit.NicknameInputFieldSetText, NicknameInputFieldSetText);
        }

        private void ShowErrorText(object someObject)
        {
            // Each listener casts its payload, so the logic must send a string here and a bool to
            // the two SetState handlers; a payload of another type throws.
            var text = (string) someObject;
            _errorText.text = text;
        }

        private void HideErrorText(object someObject)
        {
            _errorText.text = string.Empty;
        }

        private void LoginButtonSetState(object someObject)
        {
            var interactable = (bool) someObject;
            _loginButton.interactable = interactable;
        }

        private void NicknameInputFieldSetState(object someObject)
        {
            var interactable = (bool) someObject;
            _nicknameInputField.interactable = interactable;
        }

        private void NicknameInputFieldSetText(object someObject)
        {
            _nicknameInputField.text = (string) someObject;
        }

        public void OnDestroy()
        {
            // Null-conditional because the view can be destroyed before BinderInitialize has run.
            _binder?.Dispose();
        }
    }
}
