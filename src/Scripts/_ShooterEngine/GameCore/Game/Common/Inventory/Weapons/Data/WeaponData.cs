/*
 * Holds one weapon's settings as plain settable properties: type, name, id, icon, linked bullet
 * name and count, pellets, damage, timing, spread, sound names and an enabled flag. It has no
 * logic of its own.
 */
using UnityEngine;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Data
{
    public class WeaponData
    {
        public EWeaponType WeaponType { get; set; }
        public string WeaponName { get; set; }
        public int Id { get; set; }
        public Sprite WeaponIcon { get; set; }
        /// <summary>
        /// Links to ammo by name as a string, not by an object reference.
        /// </summary>
        public string BulletName { get; set; }
        public int BulletCount { get; set; }
        public int PelletsCount { get; set; }
        public int Damage { get; set; }
        public float Cooldown { get; set; }
        public float ReloadTime { get; set; }
        public float Dispersion { get; set; }
        public string SoundShot { get; set; }
        public string SoundReload { get; set; }
        public string SoundBulletImpact { get; set; }
        public bool Enable { get; set; }
    }
}
