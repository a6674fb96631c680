/*
 * Two UI layout modes: default at 0 and alternate at 1.
 */
namespace ShooterEngine.GameCore.Game.Common.Enums
{
    public enum EGameUiLayoutMode
    {
        UiLayoutDefault = 0,

        UiLayoutAlternate =  1,
    }
}
