/*
 * Declares weapon setup for three kinds of owner: the local player, a remote player and a bot.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Containers.Builders.Interfaces
{
    public interface IWeaponsContainerBuilder
    {
        void BuildLocalPlayerWeapons(IPlayer owner);
        void BuildRemotePlayerWeapons(IPlayer owner);
        void BuildBotWeapons(IBot owner);
    }
}
