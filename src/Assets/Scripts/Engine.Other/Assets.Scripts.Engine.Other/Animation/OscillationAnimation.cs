/*
 * Plays a decaying oscillation on a target transform, offsetting its local scale and/or position
 * from base values captured when Play is called. Play starts an outer coroutine that waits an
 * initial pause, then repeats an inner coroutine that drives the amplitude each frame, with a
 * fixed pause between cycles. The _isPlaying flag is shared by both coroutines and Stop, and
 * SetValue(0f) puts the target back at the captured base values.
 */
using System.Collections;
using UnityEngine;

namespace Unity.Components.Animation
{
    public class OscillationAnimation : MonoBehaviour
    {
        private const float E = 2.7182817f;

        [SerializeField] private Transform _transformTarget;
        [SerializeField] private bool _positionAnimation;
        
        private bool _isPlaying;
        private Coroutine _currentCoroutine;
        private Vector3 _basePosition;
        private Vector3 _baseScale;

        [Header("Setting the duration")] 
        [Range(0f, 25f)] [SerializeField] private float _timeOscillation = 1.5f;
        [Range(0f, 25f)] [SerializeField] private float _pauseBeforeAnimation = 0.5f;
        [Range(0f, 25f)] [SerializeField] private float _pauseBetweenAnimation = 2.5f;

        [Header("Oscillation settings")] 
        [Range(0f, 25f)] [SerializeField] private float _attenuation = 5f;
        [Range(0f, 25f)] [SerializeField] private float _oscillationFrequency = 40f;

        [Header("Animation settings")] 
        [SerializeField] private bool _scaleAnimation = true;
        [SerializeField] private Vector3 _changeScale = Vector3.one;
        [SerializeField] private Vector3 _changePosition = Vector3.left;

        public void Play()
        {
            // Restores the old base values before recapturing them, so a mid-animation offset is
            // not taken as the new base.
            if (_currentCoroutine != null)
            {
                StopAllCoroutines();
                SetValue(0f);
            }
            
            _basePosition = _transformTarget.localPosition;
            _baseScale = _transformTarget.localScale;
            
            _isPlaying = true;
            _currentCoroutine = StartCoroutine(PlayAnimation());
        }

        public void Stop()
        {
            _isPlaying = false;

            if(_currentCoroutine != null)
            {
	            StopCoroutine(_currentCoroutine);
	            _currentCoroutine = null;
	            SetValue(0f);
            }
        }

        private IEnumerator PlayAnimation()
        {
            // The pause lengths are read once when the coroutine starts, so inspector edits take
            // effect on the next Play.
            WaitForSeconds yieldPause = new WaitForSeconds(_pauseBetweenAnimation);
            yield return new WaitForSeconds(_pauseBeforeAnimation);
			
			while (_isPlaying)
			{
				yield return StartCoroutine(ScaleAnimationCoroutine());
				yield return yieldPause;
			}
		}

		private IEnumerator ScaleAnimationCoroutine()
		{
			var counterTime = 0f;
			
			while (_isPlaying && counterTime < _timeOscillation)
			{
				// Time is advanced before sampling, so the first frame samples at deltaTime rather
				// than 0.
				SetValue(GetOscillation(counterTime += Time.deltaTime));
				yield return null;
			}

			// Skipped after Stop clears _isPlaying, because Stop has already reset the target
			// itself.
			if (_isPlaying)
			{
				SetValue(0f);
			}
		}

        private float GetOscillation(float value)
        {
        	// Exponentially damped cosine. At t=0 it returns 1, the full offset, and with
        	// attenuation 5 the envelope is about 0.0067 at t=1.
        	return Mathf.Pow(E, -value * _attenuation) * Mathf.Cos(_oscillationFrequency * value);
        }

		private void SetValue(float amplitude)
		{
			if (_scaleAnimation)
			{
				_transformTarget.localScale = _baseScale + _changeScale * amplitude;
			}
			
			if (_positionAnimation)
			{
				_transformTarget.localPosition = _basePosition + _changePosition * amplitude;
			}
		}
    }
}
