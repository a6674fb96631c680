/*
 * Names the single logic unit of the hitting screen drawable: drawing the hitting screen image.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Player.HittingScreenDrawable.Enums
{
    public enum EHittingScreenDrawableLogicUnit
    {
        DrawHittingScreenImage
    }
}
