/*
 * Game events for players joining and leaving, and for kills split by kind, such as headshot,
 * weapon, barrel or death area.
 */
namespace ShooterEngine.GameCore.Enums
{
    public enum EGameEvent
    {
        PlayerJoin,
        PlayerLeave,
        PlayerKillDefault,
        PlayerKillHeadshot,
        PlayerKillMelee,
        PlayerKillPistol,
        PlayerKillRifle,
        PlayerKillShotgun,
        PlayerKillSniper,
        PlayerKillBarrel,
        PlayerKillDeathArea
    }
}
