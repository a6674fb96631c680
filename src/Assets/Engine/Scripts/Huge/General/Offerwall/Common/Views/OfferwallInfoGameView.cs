/*
 * Game-side view of the offerwall button. It shows or hides only the button's GameObject on binder
 * events and forwards clicks as ButtonOfferPress. The view's own GameObject stays active, so its
 * binder subscriptions keep working while the button is hidden.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.General.Offerwall.Common.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.General.Offerwall.Common.Views
{
    public class OfferwallInfoGameView : MonoBehaviour, IView<EOfferwallInfoLogicUnit>
    {
        [SerializeField] private Button _offerwallRewardButton;
        private IBinder<EOfferwallInfoLogicUnit> _binder;

        public void BinderInitialize(IBinder<EOfferwallInfoLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EOfferwallInfoLogicUnit.Show, Show);
            _binder.AddListenerObject(EOfferwallInfoLogicUnit.Hide, Hide);

            _offerwallRewardButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(EOfferwallInfoLogicUnit.ButtonOfferPress);
            });
        }  

        private void Show(object someObject)
        {
            _offerwallRewardButton.gameObject.SetActive(true);
        }

        private void Hide(object someObject)
        {
            _offerwallRewardButton.gameObject.SetActive(false);
        }

        public void OnDestroy()
        {
            // Skips disposal when BinderInitialize never ran; otherwise destroying the view
            // disposes the binder.
            if (_binder == null)
                return;

            _binder.Dispose();
        }
    }
}
