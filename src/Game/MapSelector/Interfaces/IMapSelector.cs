/*
 * Defines a map selector logic that needs Initialization and reports the EMapType currently
 * selected.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.MapSelector.Enums;
using ShooterEngine.General.Enums;

namespace ShooterEngine.GameCore.Lobby.MapSelector.Interfaces
{
    public interface IMapSelector : ILogic<EMapSelectorLogicUnit>
    {
        void Initialization();

        EMapType GetCurrentMapKey();
    }
}
