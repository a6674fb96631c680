/*
 * Declares the aid kit controller: a disposable logic keyed by EAidsControllerLogicUnit, updated
 * each frame and bound to the local player by Initialize. TryToUseAidKit takes no kit as an
 * argument.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Interfaces
{
    #region Usings
    using System;
    using Engine.Extensions.Unity.Interfaces;
    using Engine.LBV.Interfaces;
    using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
    using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Enums;
    #endregion

    public interface IAidKitsController : ILogic<EAidsControllerLogicUnit>, IUpdatable, IDisposable
    {
        #region Public Methods

        void Initialize(IPlayer localPlayer);

        void TryToUseAidKit();

        #endregion
    }
}
