/*
 * Measures pings to chosen Photon regions inside a coroutine. It starts one socket ping for each
 * requested region that is also available, then waits until all finish or the timeout passes. It
 * then reports a region-to-ping map, or null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Network.Interfaces;
using UnityEngine;

namespace Network.PhotonCloud
{
    public class PhotonPingProvider : MonoBehaviour, INetworkPingProvider<CloudRegionCode>
    {
        public int GetPing()
        {
            return PhotonNetwork.GetPing();
        }

        public void GetPings(CloudRegionCode[] regions, Action<IDictionary<CloudRegionCode, int>> onComplete, float timeout)
        {
            StartCoroutine(PingRegions(regions, onComplete, timeout));
        }

        private IEnumerator PingRegions(CloudRegionCode[] regions, Action<IDictionary<CloudRegionCode, int>> onComplete, float timeout)
        {
            var availableRegions = PhotonNetwork.networkingPeer.AvailableRegions;
            // Without the available region list nothing can be pinged, so the callback gets null
            // at once.
            if (availableRegions == null)
            {
                onComplete(null);
                yield break;
            }

            // Requested regions that are not in the available list are dropped, so the result can
            // have fewer entries than were requested.
            var pingedRegions = availableRegions.Where(region => regions.Contains(region.Code)).ToList();
            var pingManager = new PhotonPingManager();
            foreach (var region in pingedRegions)
            {
                StartCoroutine(pingManager.PingSocket(region));
            }

            // realtimeSinceStartup ignores timeScale, so the timeout still elapses while the game
            // is paused.
            var deadline = Time.realtimeSinceStartup + timeout;
            while (!pingManager.Done && Time.realtimeSinceStartup < deadline)
            {
                yield return null;
            }

            // A timeout yields null rather than partial results.
            onComplete(pingManager.Done ? pingedRegions.ToDictionary(region => region.Code, region => region.Ping) : null);
        }
    }
}
