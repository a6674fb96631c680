/*
 * Commands for the airplane controller logic. They cover position and forward, handing out and
 * returning an audio source, jump area changes, exchanging the camera parent and jump point with
 * the view, and destroying the airplane.
 */
namespace ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Enums
{
    public enum EAirplaneControllerLogicUnit
    {
        SetPosition,
        SetForward,
        SetAudioSource,
        ReturnAudioSource,
        JumpAreaChanged,
        GetCameraParent,
        GetJumpPoint,
        SetCameraParentFromView,
        SetJumpPointFromView,
        DestroyAirplane,
        OnReturnAudioSource
    }
}
