/*
 * Two hit kinds: Normal with value 0 and Headshot with value 1.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums
{
    public enum EHitType
    {
        Normal,
        Headshot
    }
}
