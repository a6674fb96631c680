/*
 * Declares a UI layout source that loads from a common JSON path and selects an EGameUiLayoutMode.
 */
using ShooterEngine.GameCore.Game.Common.Enums;

namespace ShooterEngine.GameCore.Game.Common.UiLayoutDataProvider.Interfaces
{
    public interface IUiLayoutDataProvider
    {
        void LoadData(string jsonCommonPath);
        void SelectMode(EGameUiLayoutMode layoutMode);
    }
}
