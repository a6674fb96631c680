/*
 * An inventory aid kit that counts down a use timer and reports when it finishes. StartUse arms
 * the timer with the kit's Cooldown and stores a callback. CustomUpdate, which the owner must call
 * with the frame delta, advances the timer. When the timer reaches zero, it clears the timer and
 * passes RestoredHp, MaxPlayerHp and RestoreTime to the callback. StopUse cancels the use before
 * that.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Controllers
{
    using System;

    using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Data;
    using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Interfaces;
    using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Implementations;
    using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;

    public class AidKit : AbstractInventoryItem, IAidKit
    {
        private Action<int, int, float> _onFinishUse;

        private float? _useTimer;

        public AidKit(IInventoryItemData inventoryItemData, AidKitData aidKitData)
            : base(inventoryItemData)
        {
            this.AidKitData = aidKitData;
            this.InUse = false;
            this.Progress = 0f;
        }

        public bool InUse { get; private set; }

        public float Progress { get; private set; }

        public AidKitData AidKitData { get; }

        public void StartUse(Action<int, int, float> onFinishUse)
        {
            this.InUse = true;
            this._onFinishUse = onFinishUse;
            this._useTimer = this.AidKitData.Cooldown;
        }

        public void StopUse()
        {
            this.InUse = false;
            this._onFinishUse = null;
            this._useTimer = null;
        }

        public void CustomUpdate(float deltaTime)
        {
            if (this._useTimer.HasValue)
            {
                // Skipped for a zero Cooldown to avoid dividing by zero; in that case the kit
                // finishes on the first update. Progress is computed before the subtraction, so it
                // lags one frame. Example: Cooldown 5 and timer 2 give 0.6.
                if (this.AidKitData.Cooldown != 0f)
                {
                    this.Progress = 1 - this._useTimer.Value / this.AidKitData.Cooldown;
                }

                this._useTimer -= deltaTime;
                if (this._useTimer.HasValue && this._useTimer <= 0)
                {
                    // InUse stays true and Progress keeps its last value after finishing; StopUse
                    // is what clears InUse.
                    this._useTimer = null;
                    this._onFinishUse?.Invoke(this.AidKitData.RestoredHp, this.AidKitData.MaxPlayerHp, this.AidKitData.RestoreTime);
                }
            }
        }
    }
}
