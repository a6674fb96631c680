/*
 * Declares the tab menu controller. OpenTab takes an EGameTabType, and listeners subscribe and
 * unsubscribe Action callbacks that receive an EGameTabType.
 */
using System;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Enums;
using ShooterEngine.GameCore.Game.Common.TabMenu.Enums;

namespace ShooterEngine.GameCore.Game.Common.TabMenu.Interfaces
{
    public interface ITabMenuController : ILogic<ETabMenuLogicUnit>
    {
        void OpenTab(EGameTabType windowType);

        void SubscribeOnChangeTab(Action<EGameTabType> onChange);
        void UnSubscribeOnChangeTab(Action<EGameTabType> onChange);
    }
}
