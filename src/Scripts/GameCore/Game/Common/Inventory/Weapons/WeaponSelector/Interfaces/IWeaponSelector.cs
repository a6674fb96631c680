/*
 * Declares a disposable weapon selector bound to a player and an EWeaponTypeView. It selects a
 * weapon by index or by key and refreshes its view through UpdateView.
 */
using System;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Enums;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces
{
    public interface
        IWeaponSelector : ILogic<EWeaponSelectorLogicUnit>, IDisposable
    {
        void Initialize(IPlayer player, EWeaponTypeView weaponTypeView);

        void SelectWeapon(int index);

        void UpdateView();
        void SelectWeapon(string weaponKey);
    }
}
