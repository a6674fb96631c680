/*
 * Unity view for a single daily task card: a presenter fills in its text, progress bar, reward and
 * button through the setters, and the view keeps no task state of its own. SetLockState switches
 * between the lock area and the icon and content areas. SetSkipInfo and SetTakeRewarInfo both
 * drive the same action button and timer label, so the one called last sets the button text,
 * whether it can be clicked and whether the timer shows.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.General.DailyTasks.Lobby.Views
{
    public class DailyTaskView : MonoBehaviour
    {
        [Header("Areas")]
        [SerializeField] private GameObject _iconArea;

        [SerializeField] private GameObject _lockArea;
        [SerializeField] private GameObject _contentArea;
        [SerializeField] private Text _lockTimerText;

        [Header("Info")]
        [SerializeField] private Text _captionText;

        [SerializeField] private Text _progressText;
        [SerializeField] private Image _progressFill;

        [Header("Reward")]
        [SerializeField] private Image _rewardImage;

        [SerializeField] private Text _rewardValue;

        [Header("Action area")]
        [SerializeField] private Text _skipTimer;

        [SerializeField] private Text _actionButtonText;
        [SerializeField] private Button _actionButton;

        public void SetActionCallback(Action callback)
        {
            // Clearing the listeners first stops repeated calls from stacking handlers, so a click
            // runs only the latest callback.
            _actionButton.onClick.RemoveAllListeners();
            _actionButton.onClick.AddListener(() => callback());
        }

        public void SetLockState(bool state)
        {
            _iconArea.SetActive(!state);
            _contentArea.SetActive(!state);
            _lockArea.SetActive(state);
        }

        public void SetLockInfo(string timerText)
        {
            _lockTimerText.text = timerText;
        }

        public void SetInfo(string caption, string progressText, float progressValue)
        {
            _captionText.text   = caption;
            _progressText.text  = progressText;
            // Unity clamps fillAmount to 0..1, so progressValue is expected as a fraction of
            // completion.
            _progressFill.fillAmount = progressValue;
        }

        public void SetReward(Sprite icon, int value)
        {
            _rewardImage.sprite = icon;
            // The custom format groups digits with a literal space, for example 12500 becomes "12
            // 500".
            _rewardValue.text   = value.ToString("## ###");
        }

        public void SetSkipInfo(string timerText, string buttonText, bool skipButtonInteractable)
        {
            SetTextTimer(timerText);
            
            _actionButtonText.text          = buttonText;
            _actionButton.interactable      = skipButtonInteractable;
        }

        public void SetTakeRewarInfo(string buttonText)
        {
            // An empty string makes SetTextTimer hide the timer label, since it only shows the
            // label for non-empty text.
            SetTextTimer(string.Empty);
            
            _actionButtonText.text          = buttonText;
            _actionButton.interactable      = true;
        }

        private void SetTextTimer(string timerText)
        {
            // Null or empty text hides the label; the text is still assigned, so the hidden label
            // keeps no stale value.
            _skipTimer.gameObject.SetActive(!string.IsNullOrEmpty(timerText));
            _skipTimer.text = timerText;
        }
    }
}
