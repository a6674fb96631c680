/*
 * Drives the end-of-battle screen as a passive view. After BinderInitialize registers its
 * handlers, the binder pushes data in by logic-unit key: header, rank and colours come from a
 * BattleResultsData, and kills, reward, danger and bonus-reward strings and visibility flags
 * arrive separately. Each button press goes back to the binder as an event with no payload. The
 * handlers cast their object argument straight to string, bool or BattleResultsData, so the sender
 * must pass the type each key expects. The binder is disposed when the GameObject is destroyed.
 */
namespace ShooterEngine.GameCore.Game.Common.BattleResults.Views
{
    #region

    using Engine.LBV.Interfaces;
    using Enums;
    using Data;
    using UnityEngine;
    using UnityEngine.UI;

    #endregion

    public class BattleResultsView : MonoBehaviour, IView<EBattleResultsLogicUnit>
    {
        #region Inspector properties

        [SerializeField]
        private Text _dangerRewardText;

        [SerializeField]
        private Text _headerText;

        [SerializeField]
        private Text _killsText;

        [SerializeField]
        private Text _rankText;

        [SerializeField]
        private Text _rewardText;

        [SerializeField]
        private Text _rewardWithBonusText;

        [SerializeField]
        private Text _totalDangerText;

        [SerializeField]
        private Image _backgroundImage;

        [SerializeField]
        private Camera _resultBattleCamera;

        [SerializeField]
        private Button _closeButton;

        [SerializeField]
        private Button _okButton;

        [SerializeField]
        private Button _rewardButton;

        [SerializeField]
        private Button _takeRewardButton;

        [SerializeField]
        private GameObject _battleResultsTable;

        [SerializeField]
        private GameObject _currentDanger;

        [SerializeField]
        private GameObject _totalDanger;

        [SerializeField]
        private GameObject _rewardWindow;

        [SerializeField]
        private Color _colorTextWinned;

        [SerializeField]
        private Color _colorTextLosses;

        [SerializeField]
        private Color _colorBackWinned;

        [SerializeField]
        private Color _colorBackLosses;

        #endregion

        /// <summary>
        /// Set once by BinderInitialize, and every handler and button callback goes through it; the
        /// button listeners are only added there, so no press reaches the logic before
        /// initialization.
        /// </summary>
        private IBinder<EBattleResultsLogicUnit> _binder;

        public void BinderInitialize(IBinder<EBattleResultsLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EBattleResultsLogicUnit.Show, Show);
            _binder.AddListenerObject(EBattleResultsLogicUnit.Hide, Hide);
            _binder.AddListenerObject(EBattleResultsLogicUnit.SetKillsText, SetKillsText);
            _binder.AddListenerObject(EBattleResultsLogicUnit.SetRewardText, SetRewardText);
            _binder.AddListenerObject(EBattleResultsLogicUnit.OpenRewardWindow, OpenRewardWindow);
            _binder.AddListenerObject(EBattleResultsLogicUnit.CloseRewardWindow, CloseRewardWindow);
            _binder.AddListenerObject(EBattleResultsLogicUnit.SetDangerSectionState, SetDangerSectionState);
            _binder.AddListenerObject(EBattleResultsLogicUnit.SetDangerRewardText, SetDangerRewardText);
            _binder.AddListenerObject(EBattleResultsLogicUnit.SetTotalDangerText, SetTotalDangerText);
            _binder.AddListenerObject(EBattleResultsLogicUnit.SetRewardButtonState, SetRewardButtonState);

            // The lambdas capture _binder and are added on each BinderInitialize call, so
            // initializing twice would register each listener again and send every press twice.
            _okButton.onClick.AddListener(() => { _binder.InvokeEvent(EBattleResultsLogicUnit.OkButtonPress); });
            _rewardButton.onClick.AddListener(() => { _binder.InvokeEvent(EBattleResultsLogicUnit.RewardButtonPress); });
            _takeRewardButton.onClick.AddListener(() => { _binder.InvokeEvent(EBattleResultsLogicUnit.TakeDoubleRewardButtonPress); });
            _closeButton.onClick.AddListener(() => { _binder.InvokeEvent(EBattleResultsLogicUnit.CloseButtonPress); });
        }

        private void SetDangerRewardText(object someObject)
        {
            _dangerRewardText.text = (string)someObject;
        }

        private void SetTotalDangerText(object someObject)
        {
            _totalDangerText.text = (string)someObject;
        }

        private void Show(object someObject)
        {
            // Show needs a BattleResultsData, because the as-cast yields null for any other type
            // and the reads below depend on it.
            var battleResultsData = someObject as BattleResultsData;

            _battleResultsTable.SetActive(true);
            _rankText.text = battleResultsData.TopRankString;
            _headerText.text = battleResultsData.ResultMessage;
            // One flag picks both palettes: a win uses the Winned text and background colours and
            // a loss the Losses ones, so header and rank always share a colour.
            var colorText = battleResultsData.IsWinned ? _colorTextWinned : _colorTextLosses;
            _headerText.color = colorText;
            _rankText.color = colorText;

            var colorBack = battleResultsData.IsWinned ? _colorBackWinned : _colorBackLosses;
            _resultBattleCamera.backgroundColor = colorBack;
            _backgroundImage.color = colorBack;
        }

        private void Hide(object someObject)
        {
            // Only the table is deactivated; the reward window and danger sections keep whatever
            // state they were last given.
            _battleResultsTable.SetActive(false);
        }

        private void SetKillsText(object someObject)
        {
            _killsText.text = (string)someObject;
        }

        private void SetRewardText(object someObject)
        {
            _rewardText.text = (string)someObject;
        }

        private void SetRewardButtonState(object someObject)
        {
            // Only the button's GameObject is toggled, and its click listener stays registered, so
            // presses are sent again as soon as it is shown.
            _rewardButton.gameObject.SetActive((bool)someObject);
        }

        private void OpenRewardWindow(object someObject)
        {
            // The bonus text is set before activation, so the window appears already holding the
            // new value.
            _rewardWithBonusText.text = (string)someObject;
            _rewardWindow.SetActive(true);
        }

        private void CloseRewardWindow(object someObject)
        {
            _rewardWindow.SetActive(false);
        }

        private void SetDangerSectionState(object someObject)
        {
            // One flag shows or hides the current-danger and total-danger blocks together; their
            // texts are set separately by SetDangerRewardText and SetTotalDangerText.
            var result = (bool)someObject;
            _currentDanger.SetActive(result);
            _totalDanger.SetActive(result);
        }

        public void OnDestroy()
        {
            // Null-conditional, so destroying a view that was never initialized does not throw.
            _binder?.Dispose();
        }
    }
}
