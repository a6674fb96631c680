/*
 * Defines a disposable award window that shows either a skin sprite with a title, or a currency
 * with a title and a caption. Each show call takes an onClosed callback that receives a bool. The
 * window can also be closed directly.
 */
using System;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.ItemAwardWindow.Enums;
using ShooterEngine.General.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Lobby.ItemAwardWindow.Interfaces
{
    public interface IItemAwardWindowController : ILogic<EItemAwardWindowLogicUnity>, IDisposable
    {
        void ShowSkin(Sprite sprite, string title, Action<bool> onClosed);
        void ShowCurrency(ECurrencyType currencyType, string title, string caption, Action<bool> onClosed);
        void Close();
    }
}
