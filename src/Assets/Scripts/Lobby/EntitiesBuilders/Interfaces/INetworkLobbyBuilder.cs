/*
 * Defines a builder whose single Build call sets up the network lobby.
 */
namespace ShooterEngine.GameCore.Lobby.EntitiesBuilders.Interfaces
{
    public interface INetworkLobbyBuilder
    {
        void Build();
    }
}
