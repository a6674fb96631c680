/*
 * Logic unit keys for the kill camera: show, hide, text and weapon icon.
 */
namespace ShooterEngine.GameCore.Game.Common.KillCamera.Enum
{
    public enum EKillCameraLogicUnit
    {
        Show,
        Hide,

        SetKillText,
        SetWeaponIcon
    }
}
