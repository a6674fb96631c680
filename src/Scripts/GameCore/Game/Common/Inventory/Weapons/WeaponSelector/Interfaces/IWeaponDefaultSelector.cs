/*
 * Declares a disposable selector: Initialize binds an owning character, and Select picks its
 * default weapon.
 */
using System;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces
{
    public interface IWeaponDefaultSelector : IDisposable
    {
        void Initialize(ICharacter owner);

        void Select();
    }
}
