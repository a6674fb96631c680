/*
 * Holds one shot's start position, direction, bullet and timestamp as settable properties with no
 * logic.
 */
using UnityEngine;
using ShooterEngine.GameCore.Game.Common.Inventory.Bullets.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Data
{
	public class NetworkShotData
	{
		public Vector3 Position { get; set; }
		public Vector3 Direction { get; set; }
		public IBullet Bullet { get; set; }
		public double ShotTime { get; set; }
	}
}
