// Stand-in for PUN classic's RoomInfo and Room: a room as the lobby lists it (only the properties listed in the
// lobby, which the SQL lobby filter also reads) and the room this client is in (or other players hold).
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using ExitGames.Client.Photon;

public class RoomInfo
{
    internal RoomInfo(string name, byte maxPlayers, Hashtable customProperties)
    {
        Name = name;
        MaxPlayers = maxPlayers;
        CustomProperties = customProperties;
    }

    public string Name { get; }
    public byte MaxPlayers { get; }
    public int PlayerCount { get; internal set; }
    public Hashtable CustomProperties { get; }
}

public class Room : RoomInfo
{
    private readonly string[] _propertiesListedInLobby;
    private readonly TypedLobby _lobby;

    internal Room(string name, RoomOptions options, TypedLobby lobby) : base(name, options.MaxPlayers, new Hashtable())
    {
        _propertiesListedInLobby = options.CustomRoomPropertiesForLobby ?? new string[0];
        _lobby = lobby;
        foreach (var property in options.CustomRoomProperties ?? new Hashtable())
        {
            CustomProperties[property.Key] = property.Value;
        }
    }

    internal bool IsFull => MaxPlayers > 0 && PlayerCount >= MaxPlayers;

    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        PhotonNetwork.SetProperties(CustomProperties, propertiesToSet, "OnPhotonCustomRoomPropertiesChanged", propertiesToSet);
    }

    internal bool IsIn(TypedLobby lobby) => _lobby?.Name == lobby?.Name;

    internal RoomInfo LobbyInfo()
    {
        var listed = new Hashtable();
        foreach (var key in _propertiesListedInLobby.Where(CustomProperties.ContainsKey))
        {
            listed[key] = CustomProperties[key];
        }

        return new RoomInfo(Name, MaxPlayers, listed) { PlayerCount = PlayerCount };
    }

    internal bool Matches(Hashtable expectedProperties, string sqlFilter)
    {
        var listed = LobbyInfo().CustomProperties;
        if (expectedProperties != null && expectedProperties.Any(p => !Equals(listed[p.Key], p.Value)))
        {
            return false;
        }

        // Only AND-joined comparisons of one property with one literal are read here; the Photon
        // server runs the filter as SQL.
        return string.IsNullOrEmpty(sqlFilter) || Regex.Split(sqlFilter, @"\s+AND\s+", RegexOptions.IgnoreCase).All(condition => Holds(listed, condition));
    }

    private static bool Holds(Hashtable properties, string condition)
    {
        var match = Regex.Match(condition.Trim(), @"^(\w+)\s*(==|=|!=|<>|<=|>=|<|>)\s*'?([^']*)'?$");
        var actual = match.Success ? properties[match.Groups[1].Value] : null;
        if (actual == null)
        {
            return false;
        }

        var literal = match.Groups[3].Value;
        var order = !(actual is string) && double.TryParse(literal, NumberStyles.Float, CultureInfo.InvariantCulture, out var number)
            ? Convert.ToDouble(actual, CultureInfo.InvariantCulture).CompareTo(number)
            : string.CompareOrdinal(Convert.ToString(actual, CultureInfo.InvariantCulture), literal);
        switch (match.Groups[2].Value)
        {
            case "<":
                return order < 0;
            case ">":
                return order > 0;
            case "<=":
                return order <= 0;
            case ">=":
                return order >= 0;
            case "!=":
            case "<>":
                return order != 0;
            default:
                return order == 0;
        }
    }
}
