// Stand-in for PUN classic's NetworkingPeer, Region and PhotonPingManager: the name server connection with its list of
// regions, and a region's ping, measured as the time the stand-in's echo takes (it comes back on the next frame).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NetworkingPeer
{
    public List<Region> AvailableRegions { get; internal set; }

    public bool ConnectToNameServer() => PhotonNetwork.ConnectToNameServer();
}

public class Region
{
    public CloudRegionCode Code;
    public int Ping;
}

public class PhotonPingManager
{
    private int _pingsRunning;

    public bool Done => _pingsRunning == 0;

    public IEnumerator PingSocket(Region region)
    {
        _pingsRunning++;
        var sent = Time.realtimeSinceStartup;
        var frame = Time.frameCount;
        while (Time.frameCount == frame)
        {
            yield return null;
        }

        region.Ping = Mathf.RoundToInt((Time.realtimeSinceStartup - sent) * 1000f);
        _pingsRunning--;
    }
}
