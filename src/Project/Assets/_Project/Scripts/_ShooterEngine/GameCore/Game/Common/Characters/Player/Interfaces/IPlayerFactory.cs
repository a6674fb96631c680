/*
 * Declares creation of a player from a nickname and a flag choosing local or remote.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces
{
    public interface IPlayerFactory
    {
        IPlayer CreatePlayer(string nickname, bool isLocal);
    }
}
