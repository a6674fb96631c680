/*
 * Spawns a prefab by name at a position, with an optional rotation and a parent that defaults to
 * null, and despawns a GameObject that was spawned this way.
 */
using UnityEngine;

namespace ShooterEngine.General.Pool.Interfaces
{
	public interface IPoolWrapper
	{
		GameObject Spawn
		(
			string prefabName,
			Vector3 position,
			Transform parent = null
		);

		GameObject Spawn
		(
			string prefabName,
			Vector3 position,
			Quaternion rotation,
			Transform parent = null
		);

		void Despawn(GameObject gameObject);
	}
}
