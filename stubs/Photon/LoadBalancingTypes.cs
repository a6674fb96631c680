// Stand-in for PUN classic's RoomOptions, TypedLobby, RaiseEventOptions and their enums (LobbyType, MatchmakingMode, ReceiverGroup).
using ExitGames.Client.Photon;

public class RoomOptions
{
    public byte MaxPlayers;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby;
}

public class TypedLobby
{
    public TypedLobby(string name, LobbyType type)
    {
        Name = name;
        Type = type;
    }

    internal string Name { get; }
    internal LobbyType Type { get; }
}

public class RaiseEventOptions
{
    public ReceiverGroup Receivers;
}

/// <summary>
/// PUN also has Default (0) and AsyncRandomLobby; only SqlLobby exists here.
/// </summary>
public enum LobbyType : byte
{
    SqlLobby = 2
}

public enum MatchmakingMode : byte
{
    FillRoom = 0
}

public enum ReceiverGroup : byte
{
    Others = 0,
    All = 1
}
