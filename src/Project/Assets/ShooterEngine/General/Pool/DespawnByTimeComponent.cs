/*
 * Returns its GameObject to the QuickPool pool after a set number of seconds, or on demand.
 * ForceDespawn clears the timer so Update stops triggering, then waits one frame before
 * despawning.
 */
using System.Collections;
using UnityEngine;

namespace ShooterEngine.General.Pool
{
	public class DespawnByTimeComponent : MonoBehaviour
	{
		float _startTime;
		float? _secondsToDespawn;

		public void InitDespawnByTime(float seconds)
		{
			_startTime = Time.time;
			_secondsToDespawn = seconds;
		}
		public void ForceDespawn()
		{
			_secondsToDespawn = null;
			StartCoroutine (DespawnDelay ());
		}

		IEnumerator DespawnDelay()
		{
			yield return null;
			QuickPool.PoolsManager.Despawn (gameObject);
		}

		void Update()
		{
			if (_secondsToDespawn.HasValue && Time.time > _startTime + _secondsToDespawn)
			{
				ForceDespawn ();
			}
		}
	}

}
