/*
 * Returns its object to the pool once TimeForDespawn seconds have passed since it was enabled.
 */
using QuickPool;
using UnityEngine;

namespace Unity.Components
{
	public class DespawnByTimeAuto : MonoBehaviour
	{
		private float _timer;
		public float TimeForDespawn = 2f;

		private void OnEnable()
		{
			// Resetting here restarts the countdown each time a pooled instance is enabled again.
			_timer = TimeForDespawn;
		}

		public void Update()
		{
			_timer -= Time.deltaTime;
			
			if (_timer <= 0)
			{
				PoolsManager.Despawn(gameObject);
			}
		}
	}
}
