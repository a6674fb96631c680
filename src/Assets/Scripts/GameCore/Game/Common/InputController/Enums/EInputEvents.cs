/*
 * Input event kinds used as keys when subscribing through IInputController, explicitly numbered 0
 * to 20.
 */
namespace ShooterEngine.GameCore.Game.Common.InputController.Enums
{
    public enum EInputEvents
    {
        /// <summary>
        /// Axis members pair with SubscribeAxis, whose callback receives a Vector2;
        /// SubscribeButtons takes a callback with no arguments.
        /// </summary>
        MoveAxis = 0,

        AimAxis = 1,

        ShotButton = 2,

        ActionButton = 3,

        ExitButton = 4,

        JumpButton = 5,

        TabButton = 6,

        EscButton = 7,

        AimButton = 8,

        ReloadButton = 9,

        DisconnectButton = 10,

        MoveAreaDoubleTapStart = 11,

        MoveAreaDoubleTapFinish = 12,

        Weapon1Slot = 13,

        Weapon2Slot = 14,

        WeaponDefaultSlot = 15,

        SwitchCameraButton = 16,

        RemoveWeaponsButton = 17,

        InventoryButton = 18,

        AirdropButton = 19,

        AidKitButton = 20,
    }
}
