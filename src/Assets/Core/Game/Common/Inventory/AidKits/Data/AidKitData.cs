/*
 * A plain, settable definition of one kind of aid kit, with a public parameterless constructor so
 * the JSON mapper in AidKitsDataProvider can create and fill it.
 */
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Data
{
    public class AidKitData
    {
        public AidKitData()
        { }

        public string Name { get; set; }

        public Sprite Icon { get; set; }

        public float Cooldown { get; set; }

        public int RestoredHp { get; set; }

        public int MaxPlayerHp { get; set; }

        public float RestoreTime { get; set; }

        public float ChanceToDrop { get; set; }

        public int Quantity { get; set; }
    }
}
