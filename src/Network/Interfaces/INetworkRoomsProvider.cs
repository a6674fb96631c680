/*
 * Lists the currently known rooms as INetworkRoomInfo summaries.
 */
using System.Collections.Generic;
using Network.Interfaces.Data;

namespace Network.Interfaces
{
    public interface INetworkRoomsProvider
    {
        IEnumerable<INetworkRoomInfo> GetRooms();
    }
}
