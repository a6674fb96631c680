/*
 * Container view for the daily-task list. Its only job is to take each row's Transform, sent by
 * DailyTasksWindowController with AttachObject, and parent it under _parent.
 */
using UnityEngine;
using UnityEngine.Events;
using Engine.Extensions.Unity;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using ShooterEngine.General.DailyTasks.Lobby.Enums;

namespace ShooterEngine.General.DailyTasks.Lobby.Views
{
    public class DailyTasksWindowView : MonoBehaviour, IView<EDailyTasksWindowLogicUnit>
    {
        #region PrivateVars

        [SerializeField] private Transform _parent = default;

        private IBinder<EDailyTasksWindowLogicUnit> _binder;
        #endregion PrivateVars

        #region BinderExecution

        public void BinderInitialize(IBinder<EDailyTasksWindowLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EDailyTasksWindowLogicUnit.AttachObject, AttachObject);
        }
        #endregion BinderExecution

        #region BinderListener

        /// <summary>
        /// SetParent keeps world scale by default, so local scale is reset to 1 after the row is
        /// moved under the layout.
        /// </summary>
        private void AttachObject(object someObject)
        {
            var trans = someObject as Transform;
            trans.SetParent(_parent);
            trans.localScale = Vector3.one;
        }

        #endregion BinderListener

        public void OnDestroy()
        {
            if (_binder != null)
                _binder.Dispose();
        }
    }
}
