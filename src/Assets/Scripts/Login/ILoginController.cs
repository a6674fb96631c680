/*
 * Defines the login screen logic. It is given a callback that receives the nickname to validate,
 * puts a nickname into the view, and shows error text.
 */
using System;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Login.Enums;

namespace ShooterEngine.GameCore.Login.Interfaces
{
    public interface ILoginController : ILogic<ELoginLogicUnit>
    {
        void SetOnValidateNickname(Action<string> callback);
        void SetNicknameToView(string nickname);
        void ShowErrorText(string error);
    }
}
