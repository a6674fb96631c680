// Stand-in for PhotonNetwork (Photon PUN classic): one offline client. Its "server" answers on the next frame:
// connecting always succeeds, a room this client creates or joins has it as master and only player, the rooms it
// created are its lobby's list until their last player leaves them, events and properties come back as their targets say, and callbacks reach every
// MonoBehaviour by name, as PUN sends them. The rooms other players hold come from the JSON file PHOTON_ROOMS names:
// {"lobby": NAME, "rooms": [{"name", "maxPlayers", "playerCount", "properties": {the properties listed in the lobby}}]}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class PhotonNetwork
{
    public delegate void EventCallback(byte eventCode, object content, int senderId);

    private static readonly List<(float Sent, int Session, Action Answer)> Answers = new List<(float, int, Action)>();
    private static readonly List<Room> Rooms = new List<Room>();
    private static PhotonHandler _handler;
    private static TypedLobby _lobby;
    private static string _roomsFile;
    private static bool _offlineMode;
    private static bool _onNameServer;
    private static bool _connecting;
    private static int _session;
    private static int _roundTripTime;

    public static EventCallback OnEventCall;

    static PhotonNetwork()
    {
        UnityHost.Resetting += Reset;
        Reset();
    }

    public static NetworkingPeer networkingPeer { get; private set; }
    internal static PhotonPlayer player { get; private set; }
    public static float BackgroundTimeout { get; set; }
    public static bool connected { get; private set; }
    public static bool insideLobby { get; private set; }
    public static Room room { get; private set; }
    internal static bool inRoom => room != null;
    /// <summary>
    /// In a room this client is always master, and offline too; PUN instead checks whether the
    /// master client's ID is this player's.
    /// </summary>
    public static bool isMasterClient => _offlineMode || inRoom;
    /// <summary>
    /// Local game time in seconds, not the synchronized server time PUN returns.
    /// </summary>
    public static double time => Time.time;

    public static string playerName
    {
        get { return player.NickName; }
        set { player.NickName = value; }
    }

    public static bool offlineMode
    {
        get { return _offlineMode; }
        set
        {
            StartSession();
            _offlineMode = value;
            connected = value;
            if (value)
            {
                Answer(() => SendMonoMessage("OnConnectedToMaster"));
            }
        }
    }

    /// <summary>
    /// The wait of the last delivered answer in milliseconds, about one frame, not a measured round
    /// trip to a server.
    /// </summary>
    public static int GetPing() => _roundTripTime;

    internal static bool ConnectToNameServer()
    {
        StartSession();
        _connecting = true;
        Answer(() =>
        {
            connected = _onNameServer = true;
            _connecting = false;
            // Every CloudRegionCode but none is listed, with no ping; PUN gets the regions from
            // the name server.
            networkingPeer.AvailableRegions = Enum.GetValues(typeof(CloudRegionCode)).Cast<CloudRegionCode>()
                                                  .Where(code => code != CloudRegionCode.none)
                                                  .Select(code => new Region { Code = code })
                                                  .ToList();
            SendMonoMessage("OnConnectedToPhoton");
        });
        return true;
    }

    public static bool ConnectToRegion(CloudRegionCode region, string gameVersion)
    {
        StartSession();
        _connecting = true;
        Answer(() =>
        {
            connected = true;
            _connecting = false;
            SendMonoMessage("OnConnectedToMaster");
        });
        return true;
    }

    public static void Disconnect()
    {
        var wasConnected = connected || _connecting;
        StartSession();
        if (wasConnected)
        {
            Answer(() => SendMonoMessage("OnDisconnectedFromPhoton"));
        }
    }

    public static bool JoinLobby(TypedLobby typedLobby)
    {
        if (!OnMasterServer("JoinLobby"))
        {
            return false;
        }

        Answer(() =>
        {
            _lobby = typedLobby;
            insideLobby = true;
            SendMonoMessage("OnJoinedLobby");
        });
        return true;
    }

    public static RoomInfo[] GetRoomList()
    {
        return insideLobby ? Rooms.Where(r => r.IsIn(_lobby)).Select(r => r.LobbyInfo()).ToArray() : new RoomInfo[0];
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!OnMasterServer("CreateRoom"))
        {
            return false;
        }

        var name = string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName;
        var lobby = typedLobby ?? _lobby;
        Answer(() =>
        {
            if (Rooms.Any(r => r.Name == name))
            {
                SendMonoMessage("OnPhotonCreateRoomFailed", (object)new object[] { (short)32766, "A game with the specified id already exist." });
                return;
            }

            Rooms.Add(new Room(name, roomOptions ?? new RoomOptions(), lobby));
            Enter(Rooms.Last());
        });
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (!OnMasterServer("JoinRoom"))
        {
            return false;
        }

        Answer(() =>
        {
            var found = Rooms.FirstOrDefault(r => r.Name == roomName);
            if (found == null || found.IsFull)
            {
                SendMonoMessage("OnPhotonJoinRoomFailed", found == null
                    ? (object)new object[] { (short)32758, "Game does not exist" }
                    : new object[] { (short)32765, "Game full" });
                return;
            }

            Enter(found);
        });
        return true;
    }

    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType, TypedLobby typedLobby, string sqlLobbyFilter)
    {
        if (!OnMasterServer("JoinRandomRoom"))
        {
            return false;
        }

        var lobby = typedLobby ?? _lobby;
        var filter = lobby?.Type == LobbyType.SqlLobby ? sqlLobbyFilter : null;
        Answer(() =>
        {
            var found = Rooms.FirstOrDefault(r => r.IsIn(lobby) && !r.IsFull
                                                  && (expectedMaxPlayers == 0 || r.MaxPlayers == expectedMaxPlayers)
                                                  && r.Matches(expectedCustomRoomProperties, filter));
            if (found == null)
            {
                SendMonoMessage("OnPhotonRandomJoinFailed", (object)new object[] { (short)32760, "No match found" });
                return;
            }

            Enter(found);
        });
        return true;
    }

    public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
    {
        if (!inRoom || eventCode >= 200)
        {
            Debug.LogWarning("RaiseEvent() failed. Your event is not being sent! Check if your are in a Room and the eventCode must be less than 200 (0..199).");
            return false;
        }

        if (options != null && options.Receivers == ReceiverGroup.All)
        {
            var content = PhotonPeer.Transfer(eventContent);
            Answer(() => OnEventCall?.Invoke(eventCode, content, player.ID));
        }

        return true;
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        if (!inRoom)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
            return null;
        }

        var instance = Object.Instantiate(Resources.Load<GameObject>(prefabName), position, rotation);
        // A prefab without a PhotonView gets one added here, where PUN logs an error and returns
        // null.
        var view = instance.GetComponent<PhotonView>() ?? instance.AddComponent<PhotonView>();
        view.ownerId = player.ID;
        return instance;
    }

    internal static void SetProperties(Hashtable properties, Hashtable propertiesToSet, string callback, object argument)
    {
        foreach (var property in propertiesToSet)
        {
            if (property.Value == null)
            {
                properties.Remove(property.Key);
            }
            else
            {
                properties[property.Key] = property.Value;
            }
        }

        Answer(() => SendMonoMessage(callback, argument));
    }

    internal static void DeliverAnswers()
    {
        foreach (var answer in Answers.Where(a => a.Sent < Time.time).ToList())
        {
            Answers.Remove(answer);
            if (answer.Session == _session)
            {
                _roundTripTime = Mathf.RoundToInt((Time.time - answer.Sent) * 1000f);
                answer.Answer();
            }
        }
    }

    private static bool OnMasterServer(string operation)
    {
        if (connected && !_onNameServer && !inRoom)
        {
            return true;
        }

        Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations.");
        return false;
    }

    private static void Enter(Room joined)
    {
        room = joined;
        // Any room entered counts this client alone, even one that others hold, where PUN would
        // add this client to the players already in it.
        room.PlayerCount = 1;
        insideLobby = false;
        SendMonoMessage("OnJoinedRoom");
    }

    private static void StartSession()
    {
        var asOthersHoldIt = RoomsOfOthers().FirstOrDefault(r => r.Name == room?.Name);
        if (asOthersHoldIt != null)
        {
            Rooms[Rooms.IndexOf(room)] = asOthersHoldIt;
        }
        else
        {
            Rooms.Remove(room);
        }

        room = null;
        _lobby = null;
        connected = insideLobby = _onNameServer = _connecting = _offlineMode = false;
        _session++;
    }

    private static void Answer(Action answer)
    {
        if (_handler == null)
        {
            var handlerObject = new GameObject("PhotonMono");
            Object.DontDestroyOnLoad(handlerObject);
            _handler = handlerObject.AddComponent<PhotonHandler>();
        }

        Answers.Add((Time.time, _session, answer));
    }

    private static void SendMonoMessage(string methodName, params object[] parameters)
    {
        foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
        {
            if (behaviour != null)
            {
                UnityHost.SendMessage(behaviour, methodName, parameters);
            }
        }
    }

    private static void Reset()
    {
        StartSession();
        Answers.Clear();
        Rooms.Clear();
        _roomsFile = Environment.GetEnvironmentVariable("PHOTON_ROOMS");
        Rooms.AddRange(RoomsOfOthers());
        _handler = null;
        _roundTripTime = 0;
        OnEventCall = null;
        BackgroundTimeout = 60f;
        networkingPeer = new NetworkingPeer();
        player = new PhotonPlayer(1);
    }

    // The rooms as their other players hold them, also when this client leaves one.
    private static IEnumerable<Room> RoomsOfOthers()
    {
        if (string.IsNullOrEmpty(_roomsFile))
        {
            return new Room[0];
        }

        var file = JObject.Parse(File.ReadAllText(_roomsFile));
        var lobby = new TypedLobby((string)file["lobby"], LobbyType.SqlLobby);
        return file["rooms"].Select(r =>
        {
            var properties = new Hashtable();
            foreach (var property in (JObject)r["properties"])
            {
                properties[property.Key] = property.Value.Type == JTokenType.Integer ? property.Value.ToObject<int>() : property.Value.ToObject<object>();
            }

            var options = new RoomOptions { MaxPlayers = (byte)r["maxPlayers"], CustomRoomProperties = properties, CustomRoomPropertiesForLobby = properties.Keys.Cast<string>().ToArray() };
            return new Room((string)r["name"], options, lobby) { PlayerCount = (int)r["playerCount"] };
        }).ToList();
    }
}
