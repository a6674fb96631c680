/*
 * Connects the login view to nickname validation: a login press runs the validator and either
 * shows its error or passes the nickname to the callback given through SetOnValidateNickname.
 */
using System;
using Engine.Extensions.StateController.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Login.Enums;
using ShooterEngine.GameCore.Login.Interfaces;

// ReSharper disable once CheckNamespace
namespace ShooterEngine.GameCore.Login.Controllers
{
	public class LoginController : ILoginController, ILogic<ELoginLogicUnit>
	{
		private readonly IStateController<ELoginState> _stateController;

		private readonly INicknameValidator _nicknameValidator;

		private IBinder<ELoginLogicUnit> _binder;

		private Action<string> _callback;

		public LoginController(IStateController<ELoginState> stateController, INicknameValidator nicknameValidator)
		{
			_stateController = stateController;
			_nicknameValidator = nicknameValidator;

			// Login state changes enable the login button and the nickname field only in the
			// Normal state; changes that arrive before BinderInitialize are dropped, not replayed.
			_stateController.Subscribe((ELoginState loginState) =>
			{
				if (_binder != null)
				{
					_binder.InvokeEvent(ELoginLogicUnit.LoginButtonSetState, loginState == ELoginState.Normal? true : false);
				}

				if (_binder != null)
				{
					_binder.InvokeEvent(ELoginLogicUnit.NicknameInputFieldSetState, loginState == ELoginState.Normal? true : false);
				}
			});
		}

		public void BinderInitialize(IBinder<ELoginLogicUnit> binder)
		{
			_binder = binder;

			_binder.AddListenerObject(ELoginLogicUnit.LoginButtonPress, ValidateNickname);
		}

		/// <summary>
		/// The payload must be a string, and when no callback is set a valid nickname is simply
		/// ignored.
		/// </summary>
		private void ValidateNickname(object someObject)
		{
			string nickname = (string) someObject;
			string error = string.Empty;

			if (!_nicknameValidator.Validate(nickname, out error))
			{
				ShowErrorText(error);
				return;
			}

			if (_callback == null)
			{
				return;
			}

			_callback(nickname);
		}

		public void SetOnValidateNickname(Action<string> callback)
		{
			_callback = callback;
		}

		/// <summary>
		/// BinderInitialize must run first, because the binder is used here without a null check.
		/// </summary>
		public void ShowErrorText(string error)
		{
			_binder.InvokeEvent(ELoginLogicUnit.ShowErrorText, error);
		}

		public void SetNicknameToView(string nickname)
		{
			_binder.InvokeEvent(ELoginLogicUnit.NicknameInputFieldSetText, nickname);
		}
	}
}
