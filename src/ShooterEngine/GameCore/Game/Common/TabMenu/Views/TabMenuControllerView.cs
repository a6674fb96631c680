/*
 * Scene side of the tab menu, which keeps only the windows of the chosen tab type visible.
 * Clicking a tab button and receiving OpenTab from the controller follow the same steps. Each
 * entry whose type matches is activated, every other entry is deactivated, and OnChangeTab is
 * raised once per matching entry. Destroying the component disposes the binder.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Enums;
using ShooterEngine.GameCore.Game.Common.TabMenu.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.TabMenu.Views
{
    public class TabMenuControllerView : MonoBehaviour, IView<ETabMenuLogicUnit>
    {
        [SerializeField] private TabInfo[] tabInfos;
        
        private IBinder<ETabMenuLogicUnit> _binder;

        public void BinderInitialize(IBinder<ETabMenuLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ETabMenuLogicUnit.OpenTab, OpenTab);

            foreach (var info in tabInfos)
            {
                // Each click handler captures its own entry, so a button always selects the type
                // it was configured with.
                info.Button.onClick.AddListener(() =>
                {
                    foreach (var t in tabInfos)
                    {
                        t.Window.SetActive(t.WindowType == info.WindowType);
                        // If two entries share a type, both windows are shown and OnChangeTab is
                        // raised twice.
                        if (t.WindowType == info.WindowType)
                        {
                            _binder.InvokeEvent(ETabMenuLogicUnit.OnChangeTab, info.WindowType);
                        }
                    }
                });
            }
        }

        private void OpenTab(object someObject)
        {
            // The argument must be a boxed EGameTabType, because the cast unboxes it directly.
            var temp = (EGameTabType)someObject;
            foreach (var t in tabInfos)
            {
                t.Window.SetActive(t.WindowType == temp);
                if (t.WindowType == temp)
                {
                    _binder.InvokeEvent(ETabMenuLogicUnit.OnChangeTab, temp);
                }
            }
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
