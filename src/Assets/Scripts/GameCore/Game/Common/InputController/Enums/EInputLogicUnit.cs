/*
 * Input logic units, numbered 0 to 22: axis updates, button presses, then cursor lock, common lock
 * and control reset. Most names mirror EInputEvents, but the numbers do not. For example,
 * PressJumpButton is 2 here while JumpButton is 5 there, so casting one enum to the other by value
 * gives a different member.
 */
namespace ShooterEngine.GameCore.Game.Common.InputController.Enums
{
    #region Usings
    using Engine.LBV.Components;
    #endregion

    public enum EInputLogicUnit
    {
        [LogicUnit]
        UpdateMoveAxis = 0,

        [LogicUnit]
        UpdateAimAxis = 1,

        [LogicUnit]
        PressJumpButton = 2,

        [LogicUnit]
        PressShotButton = 3,

        [LogicUnit]
        PressActionButton = 4,

        [LogicUnit]
        PressAimButton = 5,

        [LogicUnit]
        PressTabButton = 6,

        [LogicUnit]
        PressEscapeButton = 7,

        [LogicUnit]
        PressSwitchCameraButton = 8,

        [LogicUnit]
        PressRemoveWeaponsButton = 9,

        [LogicUnit]
        PressInventoryButton = 10,

        [LogicUnit]
        PressAirdropButton = 11,

        [LogicUnit]
        PressWeapon1Slot = 12,

        [LogicUnit]
        PressWeapon2Slot = 13,

        [LogicUnit]
        PressWeaponDefaultSlot = 14,

        [LogicUnit]
        PressReloadButton = 15,

        [LogicUnit]
        PressDisconnectButton = 16,

        [LogicUnit]
        PressAidKitButton = 17,

        [LogicUnit]
        PressMoveAreaDoubleTapStart = 18,

        [LogicUnit]
        PressMoveAreaDoubleTapFinish = 19,

        /// <summary>
        /// This unit and the two after it have no EInputEvents counterpart, and
        /// EInputEvents.ExitButton has no unit here.
        /// </summary>
        [LogicUnit]
        SetLockCursor = 20,

        [LogicUnit]
        SetCommonLockState = 21,

        [LogicUnit]
        ResetControlls = 22,
    }
}
