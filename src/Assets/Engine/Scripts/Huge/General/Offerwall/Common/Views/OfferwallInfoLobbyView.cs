/*
 * Lobby view of the offerwall button. It applies the label and currency sprite sent through the
 * binder, switches its whole GameObject on or off for Show and Hide, and reports clicks as
 * ButtonOfferPress. Switching the object on or off triggers OnEnable and OnDisable, which start
 * and stop both animations, so they run only while the button is visible.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.General.Offerwall.Common.Enums;
using UnityEngine;
using UnityEngine.UI;
using Unity.Components.Animation;


namespace ShooterEngine.General.Offerwall.Common.Views
{
    public class OfferwallInfoLobbyView : MonoBehaviour, IView<EOfferwallInfoLogicUnit>
    {
        [SerializeField] private Text _textOfferButton;
        [SerializeField] private Image _imageCurrency;
        [SerializeField] private Button _buttonOffer;
        [SerializeField] private FlashingColorAnimation flashingAnimation;
        [SerializeField] private OscillationAnimation oscillationAnimation;
        private IBinder<EOfferwallInfoLogicUnit> _binder;

        public void BinderInitialize(IBinder<EOfferwallInfoLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EOfferwallInfoLogicUnit.Show, Show);
            _binder.AddListenerObject(EOfferwallInfoLogicUnit.SetMessage, SetMessage);
            _binder.AddListenerObject(EOfferwallInfoLogicUnit.SetCurrency, SetCurrency);
            _binder.AddListenerObject(EOfferwallInfoLogicUnit.Hide, Hide);

            _buttonOffer.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(EOfferwallInfoLogicUnit.ButtonOfferPress);
            });
        }

        private void SetCurrency(object someObject)
        {
            // A payload that is not a Sprite becomes null through the as cast and clears the
            // image.
            Sprite icon = someObject as Sprite;
            _imageCurrency.sprite = icon;
        }

        private void SetMessage(object someObject)
        {
            // Likewise, a payload that is not a string leaves the label text null.
            string offerDescription = someObject as string;
            _textOfferButton.text = offerDescription;
        }

        private void Show(object someObject)
        {
            gameObject.SetActive(true);
        }

        private void Hide(object someObject)
        {
            gameObject.SetActive(false);
        }

         private void OnEnable()
        {
            flashingAnimation.Play();
            oscillationAnimation.Play();

        }

        private void OnDisable()
        {
            flashingAnimation.Stop();
            oscillationAnimation.Stop();
        }

        public void OnDestroy()
        {
            // Nothing is disposed if the binder was never set; otherwise the binder is released
            // together with the view.
            if (_binder == null)
                return;

            _binder.Dispose();
        }
    }
}
