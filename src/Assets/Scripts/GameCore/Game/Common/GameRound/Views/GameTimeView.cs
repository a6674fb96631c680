/*
 * Displays a countdown as minutes and zero-padded seconds and, at animation level 1 or higher,
 * pulses it whenever the text changes. A second text lies over the main one. On each update a
 * one-second coroutine fades the colour from the alert colour back to the default, fades and
 * enlarges the overlay, and at level 2 or higher jitters the main text around its resting
 * position. Start caches the scales and position the coroutine uses.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Game.Common.GameRound.Views
{
    public class GameTimeView : MonoBehaviour
    {
        [SerializeField] private Text _timerText;
        [SerializeField] private Text _timerTextAnim;

        /// <summary>
        /// A level above 0 turns on the pulse; a level above 1 adds position jitter.
        /// </summary>
        private bool _animationState = false;
        private bool _vibrationState = false;

        private Vector3 _localPosition;

        private Vector3 _scaleTextDefault;
        private Vector3 _scaleTextAnim;

        [Header("Animation settings")]
        [SerializeField] private Color _colorDefault = Color.white;
        [SerializeField] private Color _colorAnim = Color.red;

        [Range(0, 5)]
        [SerializeField] private float _animateScale = 1.5f;

        const float DurationTimeAnimation = 1f;

        [Range(0, 15)]
        [SerializeField] private float maxVibrationAmplitude = 3;

        public void SetAnimationLevel(int level)
        {
            _animationState = level > 0;
            _vibrationState = level > 1;

            if (_animationState)
            {
                _timerTextAnim.enabled = true;
                // The overlay copies the current text so it shows at once, without waiting for the
                // next SetText.
                _timerTextAnim.text = _timerText.text;
            }
            else
                _timerTextAnim.enabled = false;
        }

        public void SetText(int minutes, int secundes)
        {
            // Seconds are padded to two digits: 2 and 5 give 2:05.
            _timerText.text = $"{minutes}:{secundes:00}";

            // A coroutine can start only on an active object, so a hidden timer skips the pulse;
            // one pulse starts for each text change.
            if (_animationState && gameObject.activeInHierarchy)
            {
                _timerTextAnim.text = _timerText.text;
                StartCoroutine(TextAnimator(DurationTimeAnimation));
            }
        }

        private void Start()
        {
            _scaleTextDefault = Vector3.one;
            _scaleTextAnim = Vector3.one * _animateScale;
            _localPosition = _timerText.transform.localPosition;
        }

        /// <summary>
        /// The overlay is hidden each time the object is enabled, and the coroutine sets its alpha
        /// after that.
        /// </summary>
        void OnEnable()
        {
            _timerTextAnim.canvasRenderer.SetAlpha(0);
        }

        IEnumerator TextAnimator(float duration)
        {
            // Starting one frame behind makes the first pass use t = 0.
            float counterTime = -Time.deltaTime;

            // The pulse ends early if the animation level drops to 0.
            while (_animationState && (counterTime += Time.deltaTime) < duration)
            {
                // With the default settings at t = 0.5, overlay alpha is 0.25, overlay scale is
                // 1.25 and the jitter range is ±1.5 units.
                float interpolator = counterTime / duration;
                float interpolatorOppositeValue = 1 - interpolator;
                Color currentColor = Color.Lerp(_colorAnim, _colorDefault, interpolator);

                _timerText.color = currentColor;
                _timerTextAnim.canvasRenderer.SetColor(currentColor);
                _timerTextAnim.canvasRenderer.SetAlpha(interpolatorOppositeValue * interpolatorOppositeValue);
                _timerTextAnim.transform.localScale = Vector3.Lerp(_scaleTextDefault, _scaleTextAnim, interpolator);

                if (_vibrationState)
                    _timerText.transform.localPosition = GetShiftLocalPosition(interpolatorOppositeValue);

                yield return null;
            }

            // Puts the text back at the cached position so it is not left shifted after the
            // jitter.
            _timerText.transform.localPosition = _localPosition;
        }

        /// <summary>
        /// Returns a random x and y offset up to the base amplitude times the factor, so the shake
        /// shrinks to nothing over the pulse.
        /// </summary>
        private Vector3 GetShiftLocalPosition(float interpolator)
        {
            float maxAmplitude = maxVibrationAmplitude * interpolator;

            return new Vector3(_localPosition.x + Random.Range(-maxAmplitude, maxAmplitude),
                _localPosition.y + Random.Range(-maxAmplitude, maxAmplitude), _localPosition.z);
        }
    }
}
