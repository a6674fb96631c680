/*
 * Unity component exposing two Inspector-assigned references on a weapon: the bullet spawn
 * transform and the hands object.
 */
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Components
{
	public class WeaponPoints : MonoBehaviour 
	{
		[SerializeField]
		Transform _spawnBulletParent;

		[SerializeField]
		GameObject _handsGameObject;

		public Transform GetSpawnBulletTransform()
		{
			return _spawnBulletParent;
		}

		public GameObject GetHands ()
		{
			return _handsGameObject;
		}
	}

}
