/*
 * Names the operations a weapon's logic exposes: shooting by camera or weapon direction, network
 * shots, visibility and hands setup, effects, reloading and disposal.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Enums
{
    public enum EWeaponLogicUnit
    {
        ShotToCameraDirection,
        ShotToWeaponDirection,

        NetworkShot,
        SetLookAtPosition,
        SetVisible,
        SetVisibleHands,
        SetHandsMaterial,

        SetRpcController,

        SetParent,

        SetViewportShotValues,
        GetSpawnBulletPointFromView,
        ShowBloodFx,
        ShowGroundFx,

        Reload,

        Dispose
    }
}
