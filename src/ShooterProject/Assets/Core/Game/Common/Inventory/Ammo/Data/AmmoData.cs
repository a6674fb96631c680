/*
 * Holds one ammo entry's count, sort position, name, icon and item type.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Data
{
    public class AmmoData
    {
        /// <summary>
        /// The JSON mapper uses this constructor to create instances.
        /// </summary>
        public AmmoData()
        { }

        public int Quantity { get; set; }

        public int SortOrder { get; set; }

        public string Name { get; set; }

        public Sprite Icon { get; set; }

        public EInventoryItemType Type { get; set; }
    }
}
