/*
 * Reads the current room's game mode and id.
 */
namespace Network.Interfaces
{
    public interface INetworkRoomDataProvider<TGameMode>
    {
        TGameMode GetGameMode();

        string GetRoomId();
    }
}
