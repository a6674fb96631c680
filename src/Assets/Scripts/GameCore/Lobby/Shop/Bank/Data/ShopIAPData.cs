/*
 * Plain data holder for one in-app purchase offer: SKU, purchase action, soft amount, bonus and
 * icon.
 */
using System;
using Engine.PluginWrappers.IAPs.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Lobby.Shop.Bank.Data
{
    public class ShopIAPData : IPurchasedItem
    {
        public string SKU { get; set; }
        public Action Purchase { get; set; }
        public int SoftAmount { get; set; }
        public int Bonus { get; set; }
        public Sprite Icon { get; set; }
    }
}
