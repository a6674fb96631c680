/*
 * Byte codes identifying bot-related network events. Values run from 100 to 116 with gaps. A new
 * code should not reuse an existing value, since a duplicate would make two events
 * indistinguishable by code.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.NetworkEvents
{
    public class NetworkBotEventCodes
    {
        public const byte RPC_START_BOTS = 100;
        public const byte RPC_ADD_BOT = 101;
        public const byte RPC_REMOVE_BOT = 102;
        public const byte RPC_SPAWN_BOT = 104;
        public const byte RPC_DIE_BOT = 105;
        public const byte RPC_STAT_BOT = 106;
        public const byte RPC_UPDATE_BOTS = 109;
        public const byte RPC_CHANGE_MOVE_AI_BOT = 111;
        public const byte RPC_CHANGE_AIM_AI_BOT = 113;
        public const byte RPC_AIRDROP_BOT = 114;
        public const byte RPC_CHANGE_WEAPON = 115;
        public const byte RPC_CHANGE_SHOT_AVAILABLE = 116;
    }
}
