/*
 * Shared base for Photon-backed property stores. Subclasses supply the underlying hashtable and
 * the way to write it. This class builds single-key writes and clearing writes, and keeps one
 * multicast callback per key. Subclasses feed change notifications in through OnPropertiesChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Network.Interfaces;

namespace Network.PhotonCloud
{
    public abstract class PhotonProperties : Photon.MonoBehaviour, INetworkProperties
    {
        private readonly Dictionary<string, Action> _subscribers = new Dictionary<string, Action>();

        public bool LocalPlayerIsMaster => PhotonNetwork.isMasterClient;

        protected abstract Hashtable Properties { get; }

        public object GetProperty(string key)
        {
            return Properties?[key];
        }

        public void SetProperty(string key, object value)
        {
            SetProperties(new Hashtable { { key, value } });
        }

        public void SubscribeChangeProperty(string key, Action onChange)
        {
            _subscribers.TryGetValue(key, out var subscribers);
            // TryGetValue leaves null for a new key, and null plus onChange is just onChange, so
            // the first subscription needs no special case.
            _subscribers[key] = subscribers + onChange;
        }

        public void UnSubscribeChangeProperty(string key, Action onChange)
        {
            if (_subscribers.TryGetValue(key, out var subscribers))
            {
                _subscribers[key] = subscribers - onChange;
            }
        }

        public void ClearProperties()
        {
            var cleared = new Hashtable();
            foreach (var key in Properties?.Keys ?? Enumerable.Empty<object>())
            {
                // Photon deletes a custom property whose value is set to null, so writing null for
                // every existing key clears the whole set.
                cleared[key] = null;
            }

            SetProperties(cleared);
        }

        protected abstract void SetProperties(Hashtable properties);

        protected void OnPropertiesChanged(Hashtable changedProperties)
        {
            // ToList takes a snapshot, so a callback that subscribes or changes properties does
            // not disturb the loop. Keys that are not strings are skipped.
            foreach (var key in changedProperties.Keys.OfType<string>().ToList())
            {
                if (_subscribers.TryGetValue(key, out var subscribers))
                {
                    subscribers?.Invoke();
                }
            }
        }
    }
}
