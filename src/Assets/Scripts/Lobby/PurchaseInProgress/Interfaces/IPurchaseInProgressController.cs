/*
 * Combines binder-driven logic keyed by EPurchaseInProgressLogicUnit with IWindow's Show and
 * Close, and declares nothing further.
 */
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.PurchaseInProgress.Enums;

namespace ShooterEngine.GameCore.Lobby.PurchaseInProgress.Interfaces
{
    public interface IPurchaseInProgressController : ILogic<EPurchaseInProgressLogicUnit>, IWindow
    {
    }
}
