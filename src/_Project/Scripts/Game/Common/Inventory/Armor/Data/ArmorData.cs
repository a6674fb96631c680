/*
 * Plain settable data for one armor type, filled by JSON deserialization in ArmorDataProvider.
 */
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Armor.Data
{
   public class ArmorData
   {
      public string Name { get; set; }
      public Sprite Icon { get; set; }
      public int RestoredArmor { get; set; }
      public float ChanceToDrop { get; set; }
   }
}
