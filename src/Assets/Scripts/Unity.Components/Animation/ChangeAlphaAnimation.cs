/*
 * Pulses an Image's alpha between two limits while playing, driven from Update by a timer that
 * swings from -_timePhase up to +_timePhase and wraps.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Unity.Components.Animation
{
	public class ChangeAlphaAnimation : MonoBehaviour
	{
		[SerializeField] private Image _image;

		[Range(0f, 1f)]
		[SerializeField] private float _minAlpha;

		[Range(0f, 1f)]
		[SerializeField] private float _maxAlpha = 1f;

		[Range(0f, 10f)]
		[SerializeField] private float _timePhase = 1f;

		public bool IsPlaying
		{
			get
			{
				return _isPlaying;
			}
		}

		private float _counterTime;
		private bool _isPlaying;

		public void Play()
		{
			// Starting at -_timePhase makes the first frames show close to _maxAlpha.
			_counterTime = -_timePhase;
			_isPlaying = true;
		}

		public void Stop()
		{
			// Hides the image fully, regardless of _minAlpha.
			SetAlpha(0f);
			_isPlaying = false;
		}

		private void Update()
		{
			if (_isPlaying)
			{
				_counterTime += Time.deltaTime;
				if (_counterTime > _timePhase)
				{
					_counterTime -= _timePhase * 2;
				}

				// |counter/_timePhase| runs 1 → 0 → 1 over one cycle, so alpha goes max → min →
				// max; with _timePhase 1 and counter -0.5, alpha sits halfway between the limits.
				float alpha = Mathf.Lerp(_minAlpha, _maxAlpha, Mathf.Abs(_counterTime / _timePhase));
				SetAlpha(alpha);
			}
		}

		private void SetAlpha(float alpha)
		{
			var color = _image.color;
			color.a = alpha;
			_image.color = color;
		}
	}
}
