/*
 * Declares the disposable armor controller, bound to the local player by Initialize;
 * FindAndSelectBestArmor takes no arguments.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.Armor.Interfaces
{
    #region Usings
    using System;
    using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
    #endregion

    public interface IArmorController : IDisposable
    {
        #region Public Methods

        void Initialize(IPlayer localPlayer);

        void FindAndSelectBestArmor();

        #endregion
    }
}
