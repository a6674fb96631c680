/*
 * Byte codes for network events: 100 to 116 cover bots, 150 to 153 cover drop items and their
 * inner items, and 160 is a barrel explosion. The class holds only constants. Any new code must
 * fit in a byte and must not repeat an existing value, or two events would share one code.
 */
namespace ShooterEngine.GameCore.Enums
{
    public class ENetworkEvents
    {
        public const byte BotList                       = 100;
        public const byte AddBot                        = 101;
        public const byte RemoveBot                     = 102;
        public const byte RemoveAllBots                 = 103;
        public const byte BotSpawn                      = 104;
        public const byte BotDie                        = 105;
        public const byte BotStatistic                  = 106;
        public const byte BotsData                      = 109;
        public const byte BotChangeMoveAiState          = 111;
        public const byte BotChangeAimAiState           = 113;
        public const byte BotAirdrop                    = 114;
        public const byte BotChangeWeapon               = 115;
        public const byte BotChangeShotAvailable        = 116;


        public const byte TakeDropItem                  = 150;
        public const byte CreateDropItem                = 151;
        public const byte AddInnerItem                  = 152;
        public const byte RemoveInnerItem               = 153;
        
        public const byte BarrelExplosion               = 160;
    }
}
