// Stand-in for PhotonPlayer (Photon PUN classic): this client's player, its nickname and custom properties.
using ExitGames.Client.Photon;

public class PhotonPlayer
{
    internal PhotonPlayer(int id)
    {
        ID = id;
    }

    public int ID { get; }
    internal string NickName { get; set; }
    public bool IsLocal => this == PhotonNetwork.player;
    public Hashtable CustomProperties { get; } = new Hashtable();

    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        PhotonNetwork.SetProperties(CustomProperties, propertiesToSet, "OnPhotonPlayerPropertiesChanged", new object[] { this, propertiesToSet });
    }
}
