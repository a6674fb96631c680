/*
 * Byte keys naming the fields of a bot's synchronized data: identity, position and rotation, kills
 * and statistics, target, health, hits, weapon, AI state and time.
 */
namespace BelnoBex.GameCore.Game.Common.Characters.Bots.Sync
{
    public class BotSyncKeys
    {
        /// <summary>
        /// Each key is a byte, so its value must lie between 0 and 255.
        /// </summary>
        public const byte Id = 0;
        public const byte Position = 1;
        public const byte PositionFinish = 14;
        public const byte Rotation = 2;
        public const byte KillerId = 3;
        public const byte Assists = 4;
        public const byte Statistic = 5;
        public const byte Target = 6;
        public const byte TargetPosition = 7;
        public const byte BotHP = 8;
        public const byte BotStopTime = 9;
        public const byte HitType = 10;
        public const byte WeaponType = 11;
        public const byte WeaponKey = 12;
        public const byte AiState = 13;
        public const byte Time = 14;
    }
}
