/*
 * Counts down a float number of seconds on each update while enabled, clamping at zero. It raises
 * OnTimeChange whenever the whole-second part changes and OnTimeComplited when the time reaches
 * zero, then disables itself. Start, SetTimer and Reset set the time directly.
 */
using System;
using Engine.Extensions.Unity.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.GameRound.Controller
{
    public class TimeRoundController : IUpdatable, IDisposable
    {
        public event Action OnTimeComplited;
        public event Action<int> OnTimeChange;

        public float CurrentTime => _currentTime;
        public bool Enable => _enable;

        private bool _enable;

        private int _currentTimeInt;
        private float _currentTime;

        public TimeRoundController()
        {
            // A truncated non-negative time can never be -1, so the first time that is set always
            // raises OnTimeChange.
            _currentTimeInt = -1;
            _currentTime = 0;
        }

        /// <summary>
        /// A positive value starts the countdown; zero or less resets it.
        /// </summary>
        public void SetTimer(float timer)
        {
            if (timer > 0)
                Start(timer);
            else
                Reset();
        }

        public void Start(float time)
        {
            _enable = true;
            SetCurrentTime(time);
        }

        /// <summary>
        /// Setting 0 raises OnTimeComplited; restoring -1 afterwards makes the next start report
        /// its first second.
        /// </summary>
        public void Reset()
        {
            SetCurrentTime(0);
            _currentTimeInt = -1;
        }

        public void SetEnable(bool enable)
        {
            _enable = enable;
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_enable)
                SetCurrentTime(_currentTime - deltaTime);
        }

        private void SetIntTime(int value)
        {
            if (_currentTimeInt != value)
            {
                _currentTimeInt = value;
                OnTimeChange?.Invoke(value);
            }
        }

        private void SetCurrentTime(float value)
        {
            // Negative input clamps to 0, so a frame that overshoots still ends exactly at zero.
            if ((_currentTime = value) < 0)
                _currentTime = 0;

            // Truncates toward zero: 4.7 s left reports 4, and the event fires only when that
            // integer changes.
            SetIntTime((int)_currentTime);

            // Disabling here stops CustomUpdate from counting down further, so completion fires
            // once per run.
            if (_currentTime == 0)
            {
                _enable = false;
                OnTimeComplited?.Invoke();
            }
        }

        /// <summary>
        /// Removes every subscriber from both events.
        /// </summary>
        public void Dispose()
        {
            OnTimeComplited = null;
            OnTimeChange = null;
        }
    }
}
