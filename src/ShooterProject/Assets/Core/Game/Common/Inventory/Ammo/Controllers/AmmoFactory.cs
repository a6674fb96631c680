/*
 * Creates Ammo items by key. The definition from IAmmoDataProvider is turned into a generic
 * inventory record, and both go to a new Ammo, so each call yields a separate item.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Implementations;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Enums;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Controllers
{
    public class AmmoFactory : IAmmoFactory
    {
        private readonly IAmmoDataProvider _ammoDataProvider;

        public AmmoFactory(IAmmoDataProvider ammoDataProvider)
        {
            _ammoDataProvider = ammoDataProvider;
        }

        public IAmmo CreateAmmo(string key)
        {
            var ammoData = _ammoDataProvider.GetAmmoData(key);
            var inventoryItemData = CreateInventoryData(ammoData);
            return new Ammo(ammoData, inventoryItemData);
        }

        /// <summary>
        /// Copies the name, icon and quantity into the generic record and fixes its type as Ammo,
        /// the same shape the aid kit factory builds inline.
        /// </summary>
        private IInventoryItemData CreateInventoryData(AmmoData data)
        {
            const EInventoryItemType TYPE = EInventoryItemType.Ammo;
            return new InventoryItemData(data.Name, data.Icon, TYPE, data.Quantity);
        }
    }
}
