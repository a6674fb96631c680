/*
 * Lists damage sources: Weapon is 0, Barrel is 1 and DeathArea is 2, while Firearm, Bullet and Gun
 * are aliases equal to Weapon.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums
{
    public enum EDamageType
    {
        Weapon,
        Barrel,
        DeathArea,
        Firearm = Weapon,
        Bullet = Weapon,
        Gun = Weapon
    }
}
