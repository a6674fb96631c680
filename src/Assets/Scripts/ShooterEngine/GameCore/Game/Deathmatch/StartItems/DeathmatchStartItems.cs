/*
 * Gives a player the starting deathmatch inventory. Award loads a JSON asset on every call and
 * uses only its top-level keys as weapon item ids, ignoring the inner dictionaries. It first
 * pushes one ammo item for each hard-coded ammo id, each passed AmmoQuantity, and then pushes the
 * weapons in key order. Both kinds of item come from the inventory item factory. A missing asset
 * throws before any item is created.
 */
using System;
using System.Linq;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Interfaces;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Ammo.Interfaces;
using LitJson;
using UnityEngine;
using System.Collections.Generic;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;

namespace ShooterEngine.GameCore.Game.Deathmatch.StartItems
{
    public class DeathmatchStartItems : IGameStartItems
    {
        private const string StartWeaponsAssetPath = "Jsons/DeathmatchStartWeapons";

        /// <summary>
        /// This value is passed to ChangeQuantity for every ammo type, so start ammo is practically
        /// unlimited.
        /// </summary>
        private const int AmmoQuantity = 9999999;

        private readonly IInventoryItemFactory _inventoryItemFactory;

        private readonly IUnityResourceProvider _resourceProvider;

        public DeathmatchStartItems(IInventoryItemFactory inventoryItemFactory, IUnityResourceProvider resourceProvider)
        {
            _inventoryItemFactory = inventoryItemFactory;
            _resourceProvider = resourceProvider;
        }

        public void Award(IPlayer player)
        {
            TextAsset textAsset = _resourceProvider.LoadAsset<TextAsset>(StartWeaponsAssetPath);
            if (textAsset == null)
            {
                throw new Exception(string.Format("Error. Json: {0} - not found in resources.", StartWeaponsAssetPath));
            }
            Dictionary <string, Dictionary<string, string>> loadweapon = JsonMapper.ToObject<Dictionary<string, Dictionary<string, string>>>(textAsset.text);
            string[] weapons = loadweapon.Keys.ToArray();
            // The ammo ids are fixed here rather than read from the JSON, so a weapon using any
            // other calibre gets no start ammo.
            CreateAmmos(player, "0.45mm", "7.62mm",  "5.56mm", "12mm", "0.44mm", "9mm", "0.50BMG", "40mm");
            CreateWeapons(player, weapons);
        }

        private void CreateAmmos(IPlayer player, params string[] ammos)
        {
            foreach (string itemId in ammos)
            {
                IAmmo ammo = _inventoryItemFactory.CreateAmmo(player, itemId);
                ammo.Data.ChangeQuantity(AmmoQuantity);
                player.Inventory.Ammos.Push(ammo);
            }
        }

        private void CreateWeapons(IPlayer player, string[] weapons)
        {
            for (int i = 0; i < weapons.Length; i++)
            {
                IWeapon weapon = _inventoryItemFactory.CreateWeapon(player, weapons[i]);
                player.Inventory.Weapons.Push(weapon);
            }
        }
    }
}
