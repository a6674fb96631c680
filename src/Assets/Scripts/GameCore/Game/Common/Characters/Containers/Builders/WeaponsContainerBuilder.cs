/*
 * Wires weapon state between players and the network. For the local player, it writes the current
 * weapon key and the inventory list, as serialized items joined by ";", into network player
 * properties whenever they change. For remote players, it subscribes to those same two properties
 * and rebuilds their inventory and current weapon to match. Bots only react to their own
 * current-weapon changes. Every path ends by refreshing a single shared third-person camera
 * weapon-state updater with the owner's inventory items.
 */
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Controllers;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Containers.Builders.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Implementations;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using ShooterEngine.GameCore.Shared;
using ShooterEngine.General.SkinsDataProvider.Interfaces;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Containers.Builders
{
    public class WeaponsContainerBuilder : IWeaponsContainerBuilder
    {
        private const string WeaponsPropName = "Weapons";
        private const string CurrentWeaponPropName = "CurrentWeapon";

        private readonly IWeaponFactory _weaponFactory;
        private readonly ISkinsDataProvider _skinsDataProvider;
        private readonly SharedData _sharedData;
        /// <summary>
        /// One instance, built with a zero vector, serves every owner this builder wires up.
        /// </summary>
        private readonly WeaponThirdPersonCameraUpdateStates _weaponRemotePlayersStatesUpdater;

        public WeaponsContainerBuilder(IWeaponFactory weaponFactory, ISkinsDataProvider skinsDataProvider, SharedData sharedData)
        {
            _weaponFactory = weaponFactory;
            _skinsDataProvider = skinsDataProvider;
            _sharedData = sharedData;
            _weaponRemotePlayersStatesUpdater = new WeaponThirdPersonCameraUpdateStates(Vector2.zero);
        }

        public void BuildLocalPlayerWeapons(IPlayer owner)
        {
            owner.WeaponsContainer.OnChangeCurrentWeapon += weaponKey =>
            {
                // Publishes the key before the hands material is applied, so remote clients learn
                // of the switch even when no current weapon is set.
                owner.NetworkContainer.NetworkPlayerProperties.SetProperty(CurrentWeaponPropName, weaponKey);
                if (owner.WeaponsContainer.CurrentWeapon != null)
                {
                    Material handsMaterial = _skinsDataProvider.GetMaterilHands(_sharedData.SkinName);
                    owner.WeaponsContainer.CurrentWeapon.SetHandsMaterial(handsMaterial);
                }
            };

            // Item and index are ignored. Any add or remove re-serializes and republishes the
            // whole weapon list.
            var callbackRegister = new OnInvetoryItemDelegate<IWeapon>((item, index) =>
            {
                var containsWeapons = owner.Inventory.Weapons.GetContainsItems().Select(i => i.Data.Serialize());
                string weapon = string.Join(";", containsWeapons);
                owner.NetworkContainer.NetworkPlayerProperties.SetProperty(WeaponsPropName, weapon);
            });
            owner.Inventory.Weapons.OnAddItem += callbackRegister;
            owner.Inventory.Weapons.OnRemoveItem += callbackRegister;
        }

        public void BuildRemotePlayerWeapons(IPlayer owner)
        {
            SubscribeChangeWeapons(owner);
            SubscribeChangeCurrentWeapon(owner);

            // States are refreshed again on spawn with whatever inventory the owner holds then.
            owner.OnSpawn += () =>
            {
                _weaponRemotePlayersStatesUpdater.UpdateWeaponsStates(owner.Inventory.Weapons.GetContainsItems());
            };
        }

        public void BuildBotWeapons(IBot owner)
        {
            owner.WeaponsContainer.OnChangeCurrentWeapon += weaponName =>
            {
                _weaponRemotePlayersStatesUpdater.UpdateWeaponsStates(owner.Inventory.Weapons.GetContainsItems());
            };
        }

        private void SubscribeChangeWeapons(IPlayer owner)
        {
            owner.NetworkContainer.NetworkPlayerProperties.SubscribeChangeProperty(WeaponsPropName, () =>
            {
                string property = owner.NetworkContainer.NetworkPlayerProperties.GetProperty(WeaponsPropName) as string;
                // A null, empty or non-string property clears the whole inventory instead of
                // reconciling it.
                if (!string.IsNullOrEmpty(property))
                {
                    var containsWeapons = property.Split(';').Select(s => new InventoryItemData(s));

                    var weapons = owner.Inventory.Weapons.GetContainsItems().ToList();
                    // Iterates over a copied list, since Remove changes the inventory during the
                    // loop. Items are matched by name only. For a property of "A;B" and an
                    // inventory holding A and C, C is removed here and B may be created below.
                    foreach (var item in weapons)
                    {
                        if (containsWeapons.All(i => i.Name != item.Name))
                        {
                            owner.Inventory.Weapons.Remove(item);
                        }
                    }

                    foreach (var weaponData in containsWeapons)
                    {
                        // Skips blank entries, such as the one a trailing ";" would produce.
                        if (string.IsNullOrEmpty(weaponData.Name))
                            continue;

                        // A weapon is created and pushed only when CheckAvailable allows that
                        // name, so names already held are left to that check.
                        if (owner.Inventory.Weapons.CheckAvailable(weaponData.Name))
                        {
                            IWeapon weapon = _weaponFactory.CreateWeapon(weaponData.Name, owner);
                            owner.Inventory.Weapons.Push(weapon);
                        }
                    }

                    _weaponRemotePlayersStatesUpdater.UpdateWeaponsStates(owner.Inventory.Weapons.GetContainsItems());
                }
                else
                {
                    owner.Inventory.Weapons.RemoveAll();
                }

                // After each sync, hands on the default weapon are hidden for remote players.
                owner.WeaponsContainer.DefaultWeapon?.SetVisibleHands(false);
            });
        }

        private void SubscribeChangeCurrentWeapon(IPlayer owner)
        {
            owner.NetworkContainer.NetworkPlayerProperties.SubscribeChangeProperty(CurrentWeaponPropName, () =>
            {
                string property = owner.NetworkContainer.NetworkPlayerProperties.GetProperty(CurrentWeaponPropName) as string;

                // The default weapon lives outside the inventory, so its name is matched first.
                // Any other name is resolved from the inventory.
                if (property == owner.WeaponsContainer?.DefaultWeapon?.Name)
                {
                    owner.WeaponsContainer.SetCurrentWeapon(owner.WeaponsContainer.DefaultWeapon);
                }
                else
                {
                    IWeapon weapon = owner.Inventory.Weapons.GetWeaponByName(property);
                    owner.WeaponsContainer.SetCurrentWeapon(weapon);
                }

                _weaponRemotePlayersStatesUpdater.UpdateWeaponsStates(owner.Inventory.Weapons.GetContainsItems());

                // Runs after the current weapon is set, so the animation controller sees the new
                // weapon.
                owner.AvatarsContainer.AvatarAnimationController.OnWeaponChange();

                owner.WeaponsContainer.DefaultWeapon?.SetVisibleHands(false);
            });
        }
    }
}
