/*
 * Unity view for the item award window: it receives Show and Close commands from a binder and
 * reports button presses back through the same binder. Show makes the window visible and clickable
 * and fills the title, button text and caption, plus either the skin image or the currency image
 * from the data. A frame later it resizes the window to fit its content. BinderInitialize must run
 * before any command arrives, and OnDestroy disposes the binder.
 */
using System.Collections;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.ItemAwardWindow.Data;
using ShooterEngine.GameCore.Lobby.ItemAwardWindow.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Lobby.ItemAwardWindow.Views
{
    public class ItemAwardWindowView : MonoBehaviour, IView<EItemAwardWindowLogicUnity>
    {
        /// <summary>
        /// Total padding added to the content size in each dimension, not padding per side.
        /// </summary>
        private const float Margin = 40f;

        [SerializeField] private Text _textTitle;
        [SerializeField] private Text _textButton;
        [SerializeField] private Text _textCaption;

        [SerializeField] private Image _imageSkin;
        [SerializeField] private Image _imageCurrency;

        [SerializeField] private Button _buttonSelect;
        [SerializeField] private Button _buttonClose;

        [SerializeField] private GameObject _gameObjectSkin;
        [SerializeField] private GameObject _gameObjectCurrency;
        [SerializeField] private CanvasGroup _canvasGroup;

        [SerializeField] private RectTransform _rectWindow;
        [SerializeField] private RectTransform _rectContent;

        private IBinder<EItemAwardWindowLogicUnity> _binder;

        public void BinderInitialize(IBinder<EItemAwardWindowLogicUnity> binder)
        {
            _binder = binder;
			_binder.AddListenerObject(EItemAwardWindowLogicUnity.Show, Show);
			_binder.AddListenerObject(EItemAwardWindowLogicUnity.Close, Close);

			_buttonSelect.onClick.AddListener(() =>
			{
				_binder.InvokeEvent(EItemAwardWindowLogicUnity.ButtonSelectPress);
            });

			_buttonClose.onClick.AddListener(() =>
			{
				_binder.InvokeEvent(EItemAwardWindowLogicUnity.ButtonClosePress);
            });
		}

        /// <summary>
        /// The payload must be an ItemAwardWindowData, since the as-cast turns any other object
        /// into null before SetWindowData reads it.
        /// </summary>
        private void Show(object someObject)
        {
            _canvasGroup.alpha = 1;
            _canvasGroup.blocksRaycasts = true;
            SetWindowData(someObject as ItemAwardWindowData);
        }

        /// <summary>
        /// Hiding uses alpha and raycast blocking rather than deactivating the GameObject, so the
        /// view stays active and can still start the alignment coroutine.
        /// </summary>
        private void Close(object someObject)
        {
            _canvasGroup.alpha = 0;
            _canvasGroup.blocksRaycasts = false;
        }

        private void SetWindowData(ItemAwardWindowData data)
        {
            // A content type other than Currency or Skin leaves both image containers as the
            // previous Show left them.
            switch (data.ContentType)
            {
                case EItemAwardContentType.Currency:
                    SetWindowCurrency(data);
                    break;
                case EItemAwardContentType.Skin:
                    SetWindowSkin(data);
                    break;
            }

            _textTitle.text = data.Title;
            _textButton.text = data.ButtonText;
            SetCaption(data.Caption);

            AlignWindow();
        }

        private void SetWindowSkin(ItemAwardWindowData data)
        {
            _gameObjectSkin.SetActive(true);
            _gameObjectCurrency.SetActive(false);
            _imageSkin.sprite = data.Sprite;
        }

        private void SetWindowCurrency(ItemAwardWindowData data)
        {
            _gameObjectSkin.SetActive(false);
            _gameObjectCurrency.SetActive(true);
            _imageCurrency.sprite = data.Sprite;
        }

        private void SetCaption(string caption)
        {
            // A null or empty caption hides the caption object and leaves its old text in place.
            if (!string.IsNullOrEmpty(caption))
            {
                _textCaption.text = caption;
                _textCaption.gameObject.SetActive(true);
            }
            else
            {
                _textCaption.gameObject.SetActive(false);
            }
        }

        private void AlignWindow()
        {
            StartCoroutine(AlignWindowInternal());
        }

        /// <summary>
        /// Waiting one frame lets the layout update the content rect before it is read. For
        /// example, content of 300 by 200 produces a window of 340 by 240.
        /// </summary>
        private IEnumerator AlignWindowInternal()
        {
            yield return null;

            var rect = _rectContent.rect;
            _rectWindow.sizeDelta = new Vector2(rect.width + Margin, rect.height + Margin);
        }

        public void OnDestroy()
        {
            // The null-conditional covers a view that is destroyed before BinderInitialize was
            // called.
            _binder?.Dispose();
        }
    }
}
