/*
 * Shows a flash object briefly after each shot. ShotFlashStart activates it with a random Z
 * rotation and plays any assigned particles, and Update hides it once 0.1 seconds have passed.
 */
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Components
{
	public class ShotFlashHolder : MonoBehaviour
	{
		private const float ShotFlashTimerValue = 0.1f;
		private const float BaseAngleAxisZ = 45.0f;
		private const float RangeRotationAngle = 10.0f;

		[SerializeField]
		private GameObject _shotFlashHolder;

		[SerializeField]
		private ParticleSystem[] _particles;

		private float _shotFlashTimer;
		private bool _shotInProcess;

		public void ShotFlashStart()
		{
			ShotFlashSetState(true);
			_shotInProcess = true;
			// Calling again while the flash is visible restarts the 0.1 s window.
			_shotFlashTimer = ShotFlashTimerValue;
			_shotFlashHolder.transform.eulerAngles = ChangeAngleByAxisZ(_shotFlashHolder.transform.eulerAngles);

			if (_particles != null)
			{
				foreach (ParticleSystem particle in _particles)
				{
					particle.Play();
				}
			}
		}

		private void Update()
		{
			if (_shotInProcess)
			{
				_shotFlashTimer -= Time.deltaTime;

				if (_shotFlashTimer <= 0)
				{
					ShotFlashSetState(false);
					_shotInProcess = false;
				}
			}
		}

		private Vector3 ChangeAngleByAxisZ(Vector3 current)
		{
			// The float overload picks an angle from 35 to 55 degrees, leaving X and Y unchanged.
			current.z = Random.Range(35f, 55f);

			return current;
		}

		private void ShotFlashSetState(bool state)
		{
			_shotFlashHolder.SetActive(state);
		}
	}
}
