/*
 * Turns an armor key into an armor item by fetching its ArmorData and wrapping it together with
 * inventory metadata built from the same data.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.Armor.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.Armor.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Implementations;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Enums;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Armor.Controllers
{
   public class ArmorFactory : IArmorFactory
   {
      private readonly IArmorDataProvider _armorDataProvider;
      
      public ArmorFactory(IArmorDataProvider armorDataProvider)
      {
         _armorDataProvider = armorDataProvider;
      }
      
      public IArmor CreateArmor(string key)
      {
         var armorData = _armorDataProvider.GetArmorData(key);
         // The item is tagged as Armor and carries RestoredArmor as its fourth value; with
         // ArmorDataProvider, an unknown key has already thrown in GetArmorData.
         var inventoryData = new InventoryItemData(armorData.Name, armorData.Icon, EInventoryItemType.Armor, armorData.RestoredArmor);   
         return new Armor(inventoryData, armorData);
      }
   }
}
