/*
 * Carries one hit's details: who dealt it, the damage, the weapon data, and the hit and damage
 * types.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Avatars.Data
{
    #region

    using Inventory.Weapons.Data;

    #endregion

    public class HitInfo
    {
        public int OwnerId;
        public int Damage;
        public WeaponData WeaponData;
        public Enums.EHitType HitType;
        public Enums.EDamageType DamageType;
    }
}
