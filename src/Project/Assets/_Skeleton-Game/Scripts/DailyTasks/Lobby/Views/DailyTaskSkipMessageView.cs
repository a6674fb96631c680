/*
 * Unity view for the skip-confirmation dialog. It shows or hides itself when the controller sends
 * Show or Close through the binder, and it turns its two button clicks into ButtonApplyPress and
 * ButtonCancelPress events. Visibility is handled by the CanvasGroup alone, so the object stays
 * active while hidden. Show copies every field of DailyTaskSkipMessageWindowData onto the text,
 * image and button widgets.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Engine.LBV;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using ShooterEngine.General.DailyTasks.Lobby.Enums;
using ShooterEngine.General.DailyTasks.Lobby.Data;

namespace ShooterEngine.General.DailyTasks.Lobby.Views
{
    public class DailyTaskSkipMessageView : MonoBehaviour, IView<EDailyTaskSkipMessageLogicUnit>
    {
        #region PrivateVars

        [SerializeField] private Button _buttonApply = default;
        [SerializeField] private Button _buttonCancel = default;
        [SerializeField] private Text _textMessageTitle = default;
        [SerializeField] private Text _textComplitedMessage = default;
        [SerializeField] private Text _textComplitedPrice = default;
        [SerializeField] private Text _textSkipPrice = default;
        [SerializeField] private Text _textSkipMessage = default;
        [SerializeField] private Image _imageCurrencySkip = default;
        [SerializeField] private Image _imageCurrencyComplited = default;
        [SerializeField] private GameObject _gameObjectSkip = default;
        [SerializeField] private CanvasGroup _canvasGroup = default;

        private IBinder<EDailyTaskSkipMessageLogicUnit> _binder;
        #endregion PrivateVars

        #region BinderExecution

        /// <summary>
        /// Ties the button clicks to binder events rather than calling the controller directly.
        /// </summary>
        public void BinderInitialize(IBinder<EDailyTaskSkipMessageLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EDailyTaskSkipMessageLogicUnit.Show, Show);
            _binder.AddListenerObject(EDailyTaskSkipMessageLogicUnit.Close, Close);
            _buttonApply.onClick.AddListener(() => { _binder.InvokeEvent(EDailyTaskSkipMessageLogicUnit.ButtonApplyPress, null); });
            _buttonCancel.onClick.AddListener(() => { _binder.InvokeEvent(EDailyTaskSkipMessageLogicUnit.ButtonCancelPress, null); });
        }
        #endregion BinderExecution

        #region BinderListener

        private void Show(object someObject)
        {
            // Full alpha plus raycast blocking makes the dialog visible and lets it catch clicks.
            _canvasGroup.alpha = 1;
            _canvasGroup.blocksRaycasts = true;
            SetWindowData(someObject as DailyTaskSkipMessageWindowData);
        }

        private void Close(object someObject)
        {
            // Zero alpha with raycasts off hides the dialog and lets clicks pass through to what
            // is behind it.
            _canvasGroup.alpha = 0;
            _canvasGroup.blocksRaycasts = false;
        }

        private void SetWindowData(DailyTaskSkipMessageWindowData windowData)
        {
            _textMessageTitle.text = windowData.Message;
            _textSkipMessage.text = windowData.MessageSkip;
            _textComplitedMessage.text = windowData.MessageComplited;
            _textSkipPrice.text = PriceToString(windowData.PriceSkip);
            _textComplitedPrice.text = PriceToString(windowData.PriceComplited);
            _imageCurrencySkip.sprite = windowData.SpriteSkipIcon;
            _imageCurrencyComplited.sprite = windowData.SpriteComplitedIcon;
            // Apply stays visible but unclickable when the controller found the skip unaffordable
            // or no ad ready.
            _buttonApply.interactable = windowData.ButtonApplyEnable;
            // The whole skip price group is hidden for ad skips.
            _gameObjectSkip.SetActive(windowData.IsShowSkipPrice);
        }

        #endregion BinderListener

        /// <summary>
        /// Custom format with a literal space between digit groups; for example, 1234 becomes "1
        /// 234".
        /// </summary>
        private string PriceToString(int price)
        {
            return price.ToString("# ##0");
        }

        /// <summary>
        /// Disposes the binder when the dialog object is destroyed, if it was ever initialized.
        /// </summary>
        public void OnDestroy()
        {
            if (_binder != null)
                _binder.Dispose();
        }
    }
}
