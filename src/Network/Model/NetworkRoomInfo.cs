/*
 * Room summary that PhotonRooms.GetRooms builds, passing the room name as both Id and RoomName.
 * Every member is fixed at construction except MapName.
 */
using Network.Interfaces.Data;

namespace Network.Model
{
    public class NetworkRoomInfo : INetworkRoomInfo
    {
        public NetworkRoomInfo(string id, string roomName, string mapKey, int countPlayers, int maxPlayers, bool roomIsClosed)
        {
            Id = id;
            RoomName = roomName;
            MapKey = mapKey;
            CountPlayers = countPlayers;
            MaxPlayers = maxPlayers;
            RoomIsClosed = roomIsClosed;
        }

        public string Id { get; }

        public string RoomName { get; }

        public string MapKey { get; }

        /// <summary>
        /// The constructor does not set this, so it stays null until a caller assigns it.
        /// </summary>
        public string MapName { get; set; }

        public int CountPlayers { get; }

        public int MaxPlayers { get; }

        public bool RoomIsClosed { get; }
    }
}
