/*
 * Fades a CanvasGroup's alpha toward 1 or 0 across repeated CustomUpdate calls from whatever
 * drives it. A Start call sets the direction and switches input on or off at once, before the fade
 * finishes. Each update then eases alpha toward the target and snaps it when it gets close.
 */
using Engine.Extensions.Unity.Interfaces;
using UnityEngine;

namespace Unity.Components
{
	public class CanvasGroupFader : IUpdatable
	{
		private const float FadeSpeed = 15f;
		private readonly CanvasGroup _canvasGroup;
		private float _fadeValue;
		private bool _isInProgress;
		private bool _isShow;

		public CanvasGroupFader(CanvasGroup canvasGroup)
		{
			_canvasGroup = canvasGroup;
		}

		public void StartShowFade()
		{
			_isShow = true;
			_isInProgress = true;
			// Starting from the current alpha lets a fade reverse midway without a visible jump.
			_fadeValue = _canvasGroup.alpha;

			_canvasGroup.interactable = true;
			_canvasGroup.blocksRaycasts = true;
		}

		public void StartHideFade()
		{
			_isShow = false;
			_isInProgress = true;
			_fadeValue = _canvasGroup.alpha;

			_canvasGroup.interactable = false;
			_canvasGroup.blocksRaycasts = false;
		}

		public void CustomUpdate(float deltaTime)
		{
			if (_isInProgress)
			{
				if (_isShow)
				{
					// Each call closes a fixed share of the remaining gap: at deltaTime 1/60, t is
					// 0.25, so alpha goes from 0 to 0.25, then 0.4375, then 0.578.
					_fadeValue = Mathf.Lerp(_fadeValue, 1f, deltaTime * FadeSpeed);
					_canvasGroup.alpha = _fadeValue;

					if (_fadeValue > 0.99f)
					{
						_fadeValue = 1f;
						_canvasGroup.alpha = _fadeValue;
						_isInProgress = false;
					}
				}
				else
				{
					_fadeValue = Mathf.Lerp(_fadeValue, 0f, deltaTime * FadeSpeed);
					_canvasGroup.alpha = _fadeValue;

					if (_fadeValue < 0.01f)
					{
						_fadeValue = 0f;
						_canvasGroup.alpha = _fadeValue;
						_isInProgress = false;
					}
				}
			}
		}
	}
}
