/*
 * Keys for named avatar transform points; WeaponFirstPersonCameraUpdateStates looks them up by the
 * ToString() text of FirstPersonWeaponPivot.
 */
namespace GameCore.Game.Common.Characters.Enums
{
    public enum ETransformPointKeys
    {
        CameraParent,
        FirstPersonWeaponPivot,
        FirstPersonWeaponRotatePoint,
        ThirdPersonWeaponPivot,
        ThirdPersonWeaponRotatePoint,
        ThirdPersonSideWeaponPoint,
        ThirdPersonBackWeaponPoint
    }
}
