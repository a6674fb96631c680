/*
 * A/B test hook, set up by Initialize, that tries to add a weapon to the first drop item among
 * those in an area.
 */
using System.Collections.Generic;
using ShooterEngine.GameCore.Game.Common.DropItems.Items.Interfaces;

namespace ShooterEngine.General.ABTests.Interfaces
{
    public interface IABTestFirstDropItemGoodWeapon
    {
        void Initialize();
        void TryAddWeaponToFirstDropItem(IEnumerable<IDropItem> dropItemsInArea);
    }
}
