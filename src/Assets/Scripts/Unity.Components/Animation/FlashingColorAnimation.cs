/*
 * Flashes a set of canvas renderers from a flash color back to a default color in repeating
 * cycles. Play starts an outer coroutine, or restarts it if one is running. That coroutine waits
 * once, then alternates a fade and a fixed pause for as long as isPlaying stays true. Stop clears
 * that flag, stops the outer coroutine and restores the default color.
 */
using UnityEngine;
using System.Collections;

namespace Unity.Components.Animation
{
	/// <summary>
	/// Компонент задающий анимацию для виджета смены цвета.
	/// </summary>
	public class FlashingColorAnimation : MonoBehaviour
	{
		/// <summary>
		/// Кэшеровка изображений для которых будет проигрыватся анимация.
		/// </summary>
		[SerializeField]
		private CanvasRenderer[] canvasRenderer;

		[Header("Color settings")]
		[SerializeField]
		private Color colorFlash = Color.red;
		[SerializeField]
		private Color colorDefault = Color.white;

		[Header("Setting the duration")]
		[Range(0, 25f)]
		[SerializeField] private float _timeFlashing = 1f;
		[Range(0, 25f)]
		[SerializeField] private float _pauseBeforeAnimation = 0.5f;
		[Range(0, 25f)]
		[SerializeField] private float _pauseBetweenAnimation = 2.5f;

		private bool isPlaying = false;
		private Coroutine coroutineAnimation;

		public void Play()
		{
			if (coroutineAnimation != null)
			{
				// Stopping the previous run first keeps two loops from driving the colors at once.
				StopCoroutine(coroutineAnimation);
			}
			isPlaying = true;
			coroutineAnimation = StartCoroutine (PlayAnimation ());
		}

		public void Stop()
		{
			isPlaying = false;
			if (coroutineAnimation != null)
			{
				StopCoroutine(coroutineAnimation);
				coroutineAnimation = null;
			}
			SetColor(colorDefault);
		}

		IEnumerator PlayAnimation()
		{
			var yieldPause = new WaitForSeconds(_pauseBetweenAnimation);
			yield return new WaitForSeconds(_pauseBeforeAnimation);
			while (isPlaying)
			{
				// The fade runs as its own coroutine, so stopping the outer one does not stop it;
				// it checks isPlaying on each frame so it can end by itself.
				yield return StartCoroutine (ColorAnimationCoroutine ());
				yield return yieldPause;
			}
		}

		IEnumerator ColorAnimationCoroutine()
		{
			var counterTime = 0f;
			while ((isPlaying) && (counterTime < _timeFlashing))
			{
				counterTime += Time.deltaTime;
				// Elapsed time over _timeFlashing moves the color from colorFlash at 0 to
				// colorDefault at 1; Color.Lerp clamps any overshoot from the last frame.
				SetColor(Color.Lerp (colorFlash, colorDefault, counterTime / _timeFlashing));
				yield return null;
			}

			// After Stop, isPlaying is false and the loop above has exited early, so the color
			// that Stop applied is left untouched.
			if (isPlaying)
			{
				SetColor (colorDefault);
			}
		}

		private void SetColor( Color color )
		{
			for( int i = 0; i < canvasRenderer.Length; i++ )
			{
				canvasRenderer[i].SetColor (color);
			}
		}
	}
}
