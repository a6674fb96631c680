/*
 * Builds a new AidKit for a data key. The definition from the provider supplies the name, icon and
 * quantity for a generic inventory record typed as AidKit, and the full definition also goes to
 * the kit. With AidKitsDataProvider, an unknown key throws before anything is created.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Implementations;
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Enums;

namespace ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Controllers
{
    public class AidKitsFactory : IAidKitsFactory
    {
        private readonly IAidKitsDataProvider _aidKitsDataProvider;

        public AidKitsFactory(IAidKitsDataProvider aidKitsDataProvider)
        {
            _aidKitsDataProvider = aidKitsDataProvider;
        }

        public IAidKit CreateAidKit(string key)
        {
            var aidKitData = _aidKitsDataProvider.GetAidKitData(key);
            var inventoryData = new InventoryItemData(aidKitData.Name, aidKitData.Icon, EInventoryItemType.AidKit,
                aidKitData.Quantity);
            return new AidKit(inventoryData, aidKitData);
        }
    }
}
