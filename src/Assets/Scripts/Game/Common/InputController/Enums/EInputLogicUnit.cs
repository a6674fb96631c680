/*
 * Names the events the input view and its logic exchange through the binder: input readings and
 * button presses go out, while cursor lock and reset come in.
 */
namespace ShooterEngine.GameCore.Game.Common.InputController.Enums
{
    public enum EInputLogicUnit
    {
        None = 0,
        UpdateMoveAxis,
        UpdateAimAxis,
        PressJumpButton,
        PressShotButton,
        PressActionButton,
        PressInventoryButton,
        PressAirdropButton,
        PressReloadButton,
        PressSwitchCameraButton,
        PressAimButton,
        PressAidKitButton,
        PressMoveAreaDoubleTapStart,
        PressMoveAreaDoubleTapFinish,
        SetLockCursor,
        ResetControlls,
    }
}
