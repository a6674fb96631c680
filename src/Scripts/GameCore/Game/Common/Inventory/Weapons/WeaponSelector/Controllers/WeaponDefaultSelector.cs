/*
 * Holds a character and, on Select, makes its weapons container's default weapon the current one.
 * Before Initialize or after Dispose the owner is null, so Select does nothing.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces;

namespace GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Controllers
{
    public class WeaponDefaultSelector : IWeaponDefaultSelector
    {
        private ICharacter _owner;

        public void Initialize(ICharacter owner)
        {
            _owner = owner;
        }

        public void Select()
        {
            _owner?.WeaponsContainer.SetCurrentWeapon(_owner.WeaponsContainer.DefaultWeapon);
        }

        public void Dispose()
        {
            _owner = null;
        }
    }
}
