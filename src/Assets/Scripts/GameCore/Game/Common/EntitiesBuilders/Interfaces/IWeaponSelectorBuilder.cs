/*
 * Declares a disposable builder that creates a weapon selector for the local player under a given
 * parent Transform. The selector is then exposed through CurrentWeaponSelector.
 */
namespace ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces
{
    #region Usings
    using System;
    using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
    using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces;
    using UnityEngine;
    #endregion

    public interface IWeaponSelectorBuilder : IDisposable
    {
        #region Properties

        IWeaponSelector CurrentWeaponSelector { get; }

        #endregion

        #region Public Methods

        void Build(IPlayer localPlayer, Transform weaponSelectorParent);
        #endregion
    }
}
