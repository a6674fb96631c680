/*
 * Mutable settings for one barrel type: starting hit points, peak explosion damage and blast
 * radius.
 */
using ShooterEngine.GameCore.Game.Common.Barrels.Enums;

namespace ShooterEngine.GameCore.Game.Common.Barrels.BarrelsInfoDataProvider.Data
{
    public class BarrelsData
    {
        public EBarrelType Type { get; set; }
        public int Hp { get; set; }
        public int MaxDamage { get; set; }
        public float Radius { get; set; }
    }
} 
