/*
 * Keeps dropped items the same for every player in a networked room. Live changes travel as
 * network events. Mediator events and the public Send methods build byte-keyed dictionaries and
 * send them to the other players. Incoming events go through a byte-to-handler table that creates,
 * removes or updates items, finding each one by its position. The master also writes a snapshot of
 * all items into numbered room properties, which other clients parse to build start items.
 * Initialize must run before any syncing happens, and Dispose detaches the mediator and network
 * event subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Network.Interfaces;
using ShooterEngine.GameCore.Game.Common.DropItems.Enums;
using ShooterEngine.GameCore.Game.Common.DropItems.Interfaces;
using ShooterEngine.GameCore.Game.Common.DropItems.Items.Enums;
using ShooterEngine.GameCore.Game.Common.DropItems.Items.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Implementations;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using UnityEngine;
using DropItemsEvent = ShooterEngine.GameCore.Enums.ENetworkEvents;

namespace ShooterEngine.GameCore.Game.Common.DropItems.Implementations
{
    public class DropItemSyncManager : IDropItemSyncManager, IDisposable
    {
        //constants
        private const int MaxItems = 100;
        /// <summary>
        /// Used twice: as the number of snapshot property names subscribed in Initialize, and as
        /// the most items packed into one snapshot property.
        /// </summary>
        private const int PropertyPart = 10;

        /// <summary>
        /// A numeric suffix starting at 0 is appended to form each snapshot part name, e.g.
        /// "dropItems0", "dropItems1".
        /// </summary>
        private const string DropItemsPropertyName = "dropItems";

        private readonly IDropItemFactory _dropItemFactory;
        private readonly IDropItemMediator _dropItemMediator;
        private readonly INetworkProperties _roomProperties;
        private readonly INetworkEventSystem _networkEventSystem;

        /// <summary>
        /// Filled in Initialize and read by OnReciveNetworkEvent to dispatch incoming events by
        /// their code.
        /// </summary>
        private readonly IDictionary<byte, Action<IDictionary<byte, object>>> _eventHandlers;

        public DropItemSyncManager(IDropItemFactory dropItemFactory, IDropItemMediator dropItemMediator,
            INetworkProperties roomProperties, INetworkEventSystem networkEventSystem)
        {
            _dropItemFactory = dropItemFactory;
            _dropItemMediator = dropItemMediator;
            _roomProperties = roomProperties;
            _networkEventSystem = networkEventSystem;
            _eventHandlers = new Dictionary<byte, Action<IDictionary<byte, object>>>();
        }

        public void Initialize()
        {
            _dropItemMediator.OnItemsCreated += SendDropItemsToRoomProperties;
            _dropItemMediator.OnAddInnerItem += SendAddInnerItem;
            _dropItemMediator.OnRemoveInnerItem += SendRemoveInnerItem;

            // Network events feed the live handlers, while room property changes feed the snapshot
            // parser.
            _networkEventSystem.OnReciveDictionaryEvent += OnReciveNetworkEvent;
            for (var i = 0; i < PropertyPart; i++)
            {
                // Declared inside the loop, so each lambda captures its own part name rather than
                // a shared loop variable.
                var propertyPartName = DropItemsPropertyName + i;
                _roomProperties.SubscribeChangeProperty(propertyPartName, () => ReceiveDropItemsFromRoomProperties(propertyPartName));
            }

            // Dictionary.Add throws on a duplicate key, so Initialize can only succeed once per
            // instance.
            _eventHandlers.Add((byte)DropItemsEvent.TakeDropItem, OnTakeDropItem);
            _eventHandlers.Add((byte)DropItemsEvent.CreateDropItem, OnCreateDropItem);
            _eventHandlers.Add((byte)DropItemsEvent.AddInnerItem, OnAddInnerItem);
            _eventHandlers.Add((byte)DropItemsEvent.RemoveInnerItem, OnRemoveInnerItem);
        }

        /// <summary>
        /// Receivers find the target drop item only by this position, so position acts as the
        /// item's identity across the network.
        /// </summary>
        private void SendAddInnerItem(IDropItem dropItem, IInventoryItemData itemData)
        {
            var networkEventParameters = new Dictionary<byte, object>
            {
                {(byte) EDropItemSyncKeys.Position, dropItem.Position},
                {(byte) EDropItemSyncKeys.InventoryItemData, itemData.Serialize()}
            };

            _networkEventSystem.RaiseEvent((byte) DropItemsEvent.AddInnerItem, networkEventParameters,
                ETargetGroup.Others);
        }

        private void SendRemoveInnerItem(IDropItem dropItem, IInventoryItemData itemData)
        {
            var networkEventParameters = new Dictionary<byte, object>
            {
                {(byte) EDropItemSyncKeys.Position, dropItem.Position},
                {(byte) EDropItemSyncKeys.InventoryItemData, itemData.Serialize()}
            };

            _networkEventSystem.RaiseEvent((byte) DropItemsEvent.RemoveInnerItem, networkEventParameters,
                ETargetGroup.Others);
        }

        /// <summary>
        /// Receivers ignore this event if an item already sits at the same position, so repeated
        /// sends do not duplicate items.
        /// </summary>
        public void SendCreateItem(IDropItem dropItem)
        {
            var networkEventParameters = new Dictionary<byte, object>
            {
                {(byte) EDropItemSyncKeys.ItemType, (int) dropItem.ItemType},
                {(byte) EDropItemSyncKeys.Position, dropItem.Position},
                {(byte) EDropItemSyncKeys.Value, dropItem.Value}
            };

            _networkEventSystem.RaiseEvent((byte) DropItemsEvent.CreateDropItem, networkEventParameters,
                ETargetGroup.Others);
        }

        public void SendTakeItem(IDropItem dropItem)
        {
            var networkEventParameters = new Dictionary<byte, object>
            {
                {(byte) EDropItemSyncKeys.Position, dropItem.Position}
            };

            _networkEventSystem.RaiseEvent((byte) DropItemsEvent.TakeDropItem, networkEventParameters,
                ETargetGroup.Others);
        }

        /// <summary>
        /// Events whose code has no registered handler are ignored.
        /// </summary>
        private void OnReciveNetworkEvent(byte eventId, IDictionary<byte, object> content, int senderId)
        {
            if (_eventHandlers.ContainsKey(eventId))
            {
                _eventHandlers[eventId].Invoke(content);
            }
        }

        /// <summary>
        /// Nothing happens if no item exists at the received position.
        /// </summary>
        private void OnTakeDropItem(IDictionary<byte, object> content)
        {
            var position = ((Vector3) content[(byte) EDropItemSyncKeys.Position]);
            var dropItem = _dropItemMediator.GetDropItemByPosition(position);
            if (dropItem == null)
            {
                return;
            }

            dropItem.DestroyWithoutSync();
        }

        private void OnCreateDropItem(IDictionary<byte, object> content)
        {
            var itemType = (EDropItemType) (int) content[(byte) EDropItemSyncKeys.ItemType];
            var position = ((Vector3) content[(byte) EDropItemSyncKeys.Position]);
            var value = (string) content[(byte) EDropItemSyncKeys.Value];

            // An existing item at this position means it is already known, so creation is skipped.
            if (_dropItemMediator.GetDropItemByPosition(position) != null)
            {
                return;
            }

            var dropItem = _dropItemFactory.CreateDropCharacterItem(position, value);
            dropItem.Build(_dropItemMediator, this);
        }

        /// <summary>
        /// If the item is unknown locally, it is created from the received data and then announced
        /// to others with SendCreateItem. Otherwise the inner item is added to the existing one.
        /// </summary>
        private void OnAddInnerItem(IDictionary<byte, object> content)
        {
            var position = (Vector3) content[(byte) EDropItemSyncKeys.Position];
            var json = (string) content[(byte) EDropItemSyncKeys.InventoryItemData];
            var	receivedItemData = new InventoryItemData(json);

            var dropItem = _dropItemMediator.GetDropItemByPosition(position);
            if (dropItem == null)
            {
                dropItem = _dropItemFactory.CreateDropCharacterItem(position, json);
				dropItem.Build(_dropItemMediator, this);
				                
                SendCreateItem(dropItem);
            }
            else
            {
                dropItem.AddInnerItem(receivedItemData);
            }
        }

        private void OnRemoveInnerItem(IDictionary<byte, object> content)
        {
            var position = (Vector3) content[(byte) EDropItemSyncKeys.Position];
            var json = (string) content[(byte) EDropItemSyncKeys.InventoryItemData];
            var receivedItemData = new InventoryItemData(json);

            var dropItem = _dropItemMediator.GetDropItemByPosition(position);
            if (dropItem != null)
            {
                // The first inner item with the same type, name and quantity is chosen. If none
                // matches, FirstOrDefault gives null and that null is passed to RemoveInnerItem.
                var availableItemData = dropItem.GetItems().FirstOrDefault(i => 
                    i.ItemType == receivedItemData.ItemType && 
                    i.Name == receivedItemData.Name && 
                    i.Quantity == receivedItemData.Quantity);
                dropItem.RemoveInnerItem(availableItemData);
            }
        }

        /// <summary>
        /// Only the master with at least one item writes the snapshot. Each entry is
        /// "type:x!y!z:value", and entries are joined by ';', at most PropertyPart per property.
        /// For example, 23 items go into dropItems0 (10), dropItems1 (10) and dropItems2 (3).
        /// </summary>
        private void SendDropItemsToRoomProperties()
        {
            if (!_roomProperties.LocalPlayerIsMaster)
            {
                return;
            }

            if (_dropItemMediator.Count <= 0)
            {
                return;
            }

            var itemSplitter = ':';
            var dropItems = _dropItemMediator.GetDropItems().ToList();

            for (var i = 0; dropItems.Count > 0; i++)
            {
                var propertyCount = Mathf.Min(dropItems.Count, PropertyPart);

                StringBuilder stringBuilder = new StringBuilder();
                for (var j = 0; j < propertyCount; j++)
                {
                    // Always takes the head and removes it, so the list shrinks until the outer
                    // loop's condition fails.
                    var dropItem = dropItems[0];
                    var json = $"{(int) dropItem.ItemType}{itemSplitter}" +
                               $"{Vector3ToString(dropItem.Position)}{itemSplitter}" +
                               $"{dropItem.Value}{';'}";
                    stringBuilder.Append(json);
                    dropItems.RemoveAt(0);
                }

                // Drops the trailing ';' left after the last entry.
                StringBuilder resultJson = stringBuilder.Remove(stringBuilder.Length - 1, 1);
                var propertyPartName = DropItemsPropertyName + i;
                _roomProperties.SetProperty(propertyPartName, resultJson.ToString());
            }
        }

        /// <summary>
        /// Only non-master clients read the snapshot, and a missing or empty property is ignored.
        /// Each entry is split into type, position and key. Items whose position is already
        /// occupied are skipped, so re-reading the same part creates nothing twice.
        /// </summary>
        private void ReceiveDropItemsFromRoomProperties(string propertyName)
        {
            if (_roomProperties.LocalPlayerIsMaster)
            {
                return;
            }

            var getJson = _roomProperties.GetProperty(propertyName) as string;

            if (string.IsNullOrEmpty(getJson))
            {
                return;
            }

            var dropItemsJson = getJson.Split(';');

            foreach (var dropItemJson in dropItemsJson)
            {
                // For example, "2:1.5!0!3:abc" gives type 2, position (1.5, 0, 3) and key "abc".
                var propertiesDropItem = dropItemJson.Split(':');
                var itemType = (EDropItemType) int.Parse(propertiesDropItem[0]);
                var position = Vector3Parse(propertiesDropItem[1]);
				var key = propertiesDropItem[2];

                if (_dropItemMediator.GetDropItemByPosition(position) != null)
                {
                    continue;
                }

                var dropItem = _dropItemFactory.CreateDropStartItem(position, key);
                dropItem.Build(_dropItemMediator, this);
            }
        }

        /// <summary>
        /// Both '.' and ',' are replaced with the current culture's separator before float.Parse,
        /// which also uses the current culture. Components are separated by '!'.
        /// </summary>
        private Vector3 Vector3Parse(string value)
        {
            var decimalSeparator = System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator;
            value = value.Replace(".", decimalSeparator);
            value = value.Replace(",", decimalSeparator);
            
            var split = value.Split('!');
            var result = new Vector3(float.Parse(split[0]), float.Parse(split[1]), float.Parse(split[2]));

            return result;
        }

        private string Vector3ToString(Vector3 vector)
        {
            // '!' separates components so that a ',' decimal separator in a culture-formatted
            // float cannot be mistaken for a delimiter.
            return $"{vector.x}{'!'}{vector.y}{'!'}{vector.z}";
        }

        public void Dispose()
        {
            _dropItemMediator.OnItemsCreated -= SendDropItemsToRoomProperties;
            _dropItemMediator.OnAddInnerItem -= SendAddInnerItem;
            _dropItemMediator.OnRemoveInnerItem -= SendRemoveInnerItem;
            _networkEventSystem.OnReciveDictionaryEvent -= OnReciveNetworkEvent;
        }
    }
}
