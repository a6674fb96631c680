/*
 * A mutable record of an item's name, icon, type and quantity. It can be written to, and rebuilt
 * from, a text form of name, numeric type and quantity joined by '&'. The icon is not part of the
 * text; rebuilding loads it from Resources by type and name.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using System;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Structure.Implementations
{
    public class InventoryItemData : IInventoryItemData
    {
        public InventoryItemData(string name, Sprite icon, EInventoryItemType itemType, int quantity)
        {
            Name = name;
            Icon = icon;
            ItemType = itemType;
            Quantity = quantity;
        }

        public InventoryItemData(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                throw new Exception("Erorr. Invalid json: " + json);
            }
            Deserialize(json);
        }

        public string Name { get; private set; }
        public Sprite Icon { get; private set; }
        public EInventoryItemType ItemType { get; private set; }
        public int Quantity { get; private set; }

        public void ChangeQuantity(int amount)
        {
            // The amount may be negative and the result is clamped at zero; for example, 5 plus -8
            // gives 0.
            Quantity += amount;
            if (Quantity < 0)
            {
                Quantity = 0;
            }
        }

        public string Serialize()
        {
            char separator = '&';
            return $"{Name}{separator}{(int)ItemType}{separator}{Quantity}";
        }

        private void Deserialize(string value)
        {
            // Fewer than three fields make the indexing throw, and a non-numeric type or quantity
            // makes Convert throw a FormatException.
            var splitiedValue = value.Split('&');
            Name = splitiedValue[0];
            ItemType = (EInventoryItemType)Convert.ToInt32(splitiedValue[1]);
            Quantity = Convert.ToInt32(splitiedValue[2]);
            // The path uses the enum member name of the type, not its number; if no sprite exists
            // at that path, Icon is null.
            Icon = Resources.Load<Sprite>($"ItemsIcons/{ItemType}/{Name}");
        }
    }
}
