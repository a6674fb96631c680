/*
 * Bank tab UI: its two buttons raise binder events that the controller handles, and it answers the
 * controller's Open, Close and AttachView events by showing or hiding the panel and parenting
 * offer views.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.Shop.Bank.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Lobby.Shop.Bank.Views
{
    public class ShopBankView : Photon.MonoBehaviour, IView<EShopBankLogicUnit>
    {
        [SerializeField]
        private CanvasGroup _canvasGroup = null;
        [SerializeField]
        private Button _openSkinsButton = null;
        [SerializeField]
        private Button _closeBankButton = null;
        [SerializeField]
        private Transform _iapsParent = null;

        private IBinder<EShopBankLogicUnit> _binder;

        public void BinderInitialize(IBinder<EShopBankLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EShopBankLogicUnit.Open, Open);
            _binder.AddListenerObject(EShopBankLogicUnit.Close, Close);
            _binder.AddListenerObject(EShopBankLogicUnit.AttachView, AttachView);

            _openSkinsButton.onClick.AddListener(() => { _binder.InvokeEvent(EShopBankLogicUnit.OpenSkinsButtonPressed); });
            _closeBankButton.onClick.AddListener(() => { _binder.InvokeEvent(EShopBankLogicUnit.CloseButtonPressed); });
        }

        private void AttachView(object someObject)
        {
            // The payload must be a Transform; anything else throws InvalidCastException.
            var transformForAttach = (Transform) someObject;
            transformForAttach.SetParent(_iapsParent);
            // SetParent keeps the world position, which can alter the local scale under a scaled
            // parent, so the scale is reset to one afterwards.
            transformForAttach.transform.localScale = Vector3.one;
        }

        public void OnDestroy()
        {
            // Null-conditional because BinderInitialize may never have run before the object is
            // destroyed.
            _binder?.Dispose();
        }

        private void Open(object someObject)
        {
            // The canvas group drives visibility, so the object stays active; hiding also turns
            // off interaction and raycasts so invisible buttons can't be clicked.
            _canvasGroup.alpha = 1f;
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
        }

        private void Close(object someObject)
        {
            _canvasGroup.alpha = 0f;
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
        }
    }
}
