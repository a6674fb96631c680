/*
 * Starts or stops the start button's three animations to match whether the button is interactable.
 * Update checks the flag every frame, and _buttonState holds the last seen value, so Play or Stop
 * runs only when the flag changes. Disabling the object stops all three animations.
 */
#region namespaces

using Unity.Components.Animation;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace ShooterEngine.GameCore.Lobby.MainMenu.Views
{
	public class StartGameButtonAnimation : MonoBehaviour
	{
		#region Params

		[SerializeField] private Button _buttonStart;

		[SerializeField] private ChangeAlphaAnimation _alphaAnimation;

		[SerializeField] private OscillationAnimation _oscillationAnimation;

		[SerializeField] private FlashingColorAnimation _flashingAnimation;

		private bool _buttonState;

		#endregion

		#region Methods

		private void Start()
		{
			// This is an assignment, not a comparison. It records the initial state, so the first
			// Update does not see a change and replay the animations.
			if(_buttonState = _buttonStart.interactable)
			{
				Play();
			}
		}

		private void Update()
		{
			var buttonState = _buttonStart.interactable;

			if(buttonState && !_buttonState)
			{
				Play();
			}
			else if(!buttonState && _buttonState)
			{
				Stop();
			}

			_buttonState = buttonState;
		}

		private void Play()
		{
			_alphaAnimation.Play();
			_oscillationAnimation.Play();
			_flashingAnimation.Play();
		}

		private void Stop()
		{
			_alphaAnimation.Stop();
			_oscillationAnimation.Stop();
			_flashingAnimation.Stop();
		}

		private void OnDisable()
		{
			Stop();
		}

		#endregion

	}

}
