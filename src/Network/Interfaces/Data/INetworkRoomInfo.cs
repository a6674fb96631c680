/*
 * Describes one room for listings. MapName is the only member with a setter, and NetworkRoomInfo's
 * constructor leaves it unset.
 */
namespace Network.Interfaces.Data
{
    public interface INetworkRoomInfo
    {
        string Id { get; }

        string RoomName { get; }

        string MapKey { get; }

        string MapName { get; set; }

        int CountPlayers { get; }

        int MaxPlayers { get; }

        bool RoomIsClosed { get; }
    }
}
