/*
 * Shows the player's model on the results screen. The binder's Show event places a given object at
 * an anchor transform and turns on a dedicated camera. Close destroys that object and turns the
 * camera off again. A button press on the model is forwarded back through the binder.
 */
using UnityEngine;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.BattleResults.Enums;

namespace ShooterEngine.GameCore.Game.Common.BattleResults.Views
{
    public class BattleResultsPersonView : MonoBehaviour, IView<EBattleResultsPersonLogicUnit>
    {
        [SerializeField]
        private GameObject _gameObjectParentPersone;
        [SerializeField]
        private Camera _battleResultCamera;
        [SerializeField]
        private UnityEngine.UI.Button _buttonPersone;

        private GameObject _gameObject;

        private IBinder<EBattleResultsPersonLogicUnit> _binder;

        public void BinderInitialize(IBinder<EBattleResultsPersonLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EBattleResultsPersonLogicUnit.Show, Show);
            _binder.AddListenerObject(EBattleResultsPersonLogicUnit.Close, Close);
            // The press carries no payload; only the event itself is sent.
            _buttonPersone.onClick.AddListener(() => { _binder.InvokeEvent(EBattleResultsPersonLogicUnit.ShotButtonPress, null); });
        }

        private void Show(object someObject)
        {
            // The received object is moved onto the anchor's position and rotation.
            _gameObject = someObject as GameObject;
            _gameObject.transform.position = _gameObjectParentPersone.transform.position;
            _gameObject.transform.rotation = _gameObjectParentPersone.transform.rotation;
            _battleResultCamera.enabled = true;
        }

        private void Close(object someObject)
        {
            // Destroys the object received in Show, so each Show needs a fresh object.
            Destroy(_gameObject);
            _battleResultCamera.enabled = false;
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
