/*
 * Shows and hides an offer popup and sends its two button presses out through a binder keyed by
 * EOfferwallWindowLogicUnit. BinderInitialize must run first. It wires the binder's Show and Close
 * events to the private handlers, and it routes the select and close buttons back out as
 * ButtonSelectPress and ButtonClosePress events. The CanvasGroup controls visibility, and the
 * GameObject is never deactivated, so the view keeps its listeners while hidden. OnDestroy
 * disposes the binder only if BinderInitialize has set it.
 */
using System;
using Engine.LBV.Interfaces;
using ShooterEngine.General.Offerwall.Common.Data;
using ShooterEngine.General.Offerwall.Common.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.General.Offerwall.Common.Views
{
    public class OfferwallWindowView : MonoBehaviour, IView<EOfferwallWindowLogicUnit>
    {
        [SerializeField]
        private Text _textTitle;
        [SerializeField]
        private Text _textButton;
        [SerializeField]
        private Text _textCaption;
        [SerializeField]
        private Image _imageOfferIcon;
        [SerializeField]
        private Image _imageCurrencyIcon;
        [SerializeField]
        private Button _buttonSelect;
        [SerializeField]
        private Button _buttonClose;

        [SerializeField]
        private CanvasGroup _canvasGroup;
        [SerializeField]
        private RectTransform _rectWindow;
        [SerializeField]
        private RectTransform _rectContent;

        private IBinder<EOfferwallWindowLogicUnit> _binder;

        public void BinderInitialize(IBinder<EOfferwallWindowLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EOfferwallWindowLogicUnit.Show, Show);
            _binder.AddListenerObject(EOfferwallWindowLogicUnit.Close, Close);

            _buttonSelect.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(EOfferwallWindowLogicUnit.ButtonSelectPress);
            });
            _buttonClose.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(EOfferwallWindowLogicUnit.ButtonClosePress);
            });
        }

        /// <summary>
        /// Show expects an OfferwallWindowData payload. Any other object becomes null through the
        /// as cast, and SetWindowData then fails on its first field access.
        /// </summary>
        private void Show(object someObject)
        {
            _canvasGroup.alpha = 1;
            _canvasGroup.blocksRaycasts = true;


            SetWindowData(someObject as OfferwallWindowData);
        }

        /// <summary>
        /// The payload is ignored. Alpha 0 with raycasts off hides the window and lets clicks pass
        /// through to whatever lies beneath it.
        /// </summary>
        private void Close(object someObject)
        {
            _canvasGroup.alpha = 0;
            _canvasGroup.blocksRaycasts = false;
        }

        private void SetWindowData(OfferwallWindowData data)
        {
            _textTitle.text = data.Title;
            _textButton.text = data.ButtonText;
            _imageOfferIcon.sprite = data.OfferIcon;
            _imageCurrencyIcon.sprite = data.CurrencyIcon;
            SetCaption(data.Caption);
        }        

        /// <summary>
        /// A null or empty caption hides the caption object and leaves its old text in place, so
        /// the text reappears only after a later non-empty caption overwrites it.
        /// </summary>
        private void SetCaption(string caption)
        {
            if (!String.IsNullOrEmpty(caption))
            {
                _textCaption.text = caption;
                _textCaption.gameObject.SetActive(true);
            }
            else
            {
                _textCaption.gameObject.SetActive(false);
            }
        }

        public void OnDestroy()
        {
            if (_binder == null)
            {
                return;
            }

            _binder.Dispose();
        }
    }
}
