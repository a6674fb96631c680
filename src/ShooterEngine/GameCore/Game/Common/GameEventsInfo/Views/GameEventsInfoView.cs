/*
 * Receives spawned event rows through the binder and places them under the _gameEventsInfo
 * container. Each row arrives as an object and must be a GameObject. Its scale is reset after
 * reparenting, because SetParent keeps the world transform by default and would otherwise change
 * the row's local scale.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameEventsInfo.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.GameEventsInfo.Views
{
    public class GameEventsInfoView : MonoBehaviour, IView<EGameEventsInfoLogicUnit>
    {
        [SerializeField] private GameObject _gameEventsInfo;

        private IBinder<EGameEventsInfoLogicUnit> _binder;

        public GameEventsInfoView()
        { }

        public void BinderInitialize(IBinder<EGameEventsInfoLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EGameEventsInfoLogicUnit.ShowInfoRow, ShowInfoRow);
        }

        private void ShowInfoRow(object someObject)
        {
            var rowObject = (GameObject)someObject;
            
            rowObject.transform.SetParent(_gameEventsInfo.transform);
            rowObject.transform.localScale = Vector3.one;
        }
        
        /// <summary>
        /// The null-conditional skips disposal when BinderInitialize never ran.
        /// </summary>
        public void OnDestroy()
        {
            ((System.IDisposable)_binder)?.Dispose();
        }
    }
}
