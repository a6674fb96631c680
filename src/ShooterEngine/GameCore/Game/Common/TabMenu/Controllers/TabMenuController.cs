/*
 * Logic side of the tab menu. OpenTab forwards a requested tab type to the view through the
 * binder's OpenTab event. The view reports each tab it shows through OnChangeTab, and this
 * controller passes the type to every subscribed callback in subscription order.
 */
using System;
using System.Collections.Generic;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Enums;
using ShooterEngine.GameCore.Game.Common.TabMenu.Enums;
using ShooterEngine.GameCore.Game.Common.TabMenu.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.TabMenu.Controllers
{
    public class TabMenuController : ITabMenuController
    {
        private IBinder<ETabMenuLogicUnit> _binder;

        /// <summary>
        /// Kept free of duplicates by SubscribeOnChangeTab.
        /// </summary>
        private IList<Action<EGameTabType>> _onChangeActions;
        
        public TabMenuController()
        {
            _onChangeActions = new List<Action<EGameTabType>>();
        }

        public void BinderInitialize(IBinder<ETabMenuLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ETabMenuLogicUnit.OnChangeTab, OnChangeTab);
        }

        public void OpenTab(EGameTabType windowType)
        {
            _binder.InvokeEvent(ETabMenuLogicUnit.OpenTab, windowType);
        }

        public void SubscribeOnChangeTab(Action<EGameTabType> onChange)
        {
            // Delegate equality compares the target and the method, so subscribing the same method
            // on the same object twice stores it once.
            if (!_onChangeActions.Contains(onChange))
            {
                _onChangeActions.Add(onChange);
            }
        }

        public void UnSubscribeOnChangeTab(Action<EGameTabType> onChange)
        {
            if (_onChangeActions.Contains(onChange))
            {
                _onChangeActions.Remove(onChange);
            }
        }

        /// <summary>
        /// The argument must be a boxed EGameTabType, because the cast unboxes it directly.
        /// </summary>
        private void OnChangeTab(object someObject)
        {
            var type = (EGameTabType)someObject;
            foreach (var action in _onChangeActions)
            {
                // Null entries are skipped rather than invoked.
                action?.Invoke(type);
            }
        }
    }
}
