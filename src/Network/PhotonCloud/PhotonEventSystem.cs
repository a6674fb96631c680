/*
 * Adapts Photon's event and player callbacks to the INetworkEventSystem events. Incoming events
 * arrive through OnEventCall only while the component is enabled. They go to the dictionary event
 * when the content is a byte-keyed dictionary, and to the plain event otherwise. Player connect,
 * disconnect and master switch messages forward the affected player's ID.
 */
using System;
using System.Collections.Generic;
using Network.Interfaces;
using UnityEngine;

namespace Network.PhotonCloud
{
    public class PhotonEventSystem : MonoBehaviour, INetworkEventSystem
    {
        public event Action<byte, object, int> OnReciveEvent;
        public event Action<byte, IDictionary<byte, object>, int> OnReciveDictionaryEvent;
        public event Action<int> OnPlayerConnected;
        public event Action<int> OnPlayerDisconnected;
        public event Action<int> OnChangeMaster;

        public bool LocalPlayerIsMaster => PhotonNetwork.isMasterClient;

        public void RaiseEvent(byte eventCode, object content, ETargetGroup targetGroup)
        {
            var options = new RaiseEventOptions
            {
                Receivers = targetGroup == ETargetGroup.All ? ReceiverGroup.All : ReceiverGroup.Others
            };
            // The third argument true asks Photon to send the event reliably.
            PhotonNetwork.RaiseEvent(eventCode, content, true, options);
        }

        public void MasterRaiseEvent(byte eventCode, object content, ETargetGroup targetGroup)
        {
            // A non-master client drops the call silently, and no callback reports that nothing
            // was sent.
            if (LocalPlayerIsMaster)
            {
                RaiseEvent(eventCode, content, targetGroup);
            }
        }

        /// <summary>
        /// Subscribing here and unsubscribing in OnDisable keeps a disabled or destroyed component
        /// off the static OnEventCall delegate.
        /// </summary>
        private void OnEnable()
        {
            PhotonNetwork.OnEventCall += OnEvent;
        }

        private void OnDisable()
        {
            PhotonNetwork.OnEventCall -= OnEvent;
        }

        private void OnEvent(byte eventCode, object content, int senderId)
        {
            // The pattern match also fails on null, so null content goes to OnReciveEvent.
            if (content is IDictionary<byte, object> dictionary)
            {
                OnReciveDictionaryEvent?.Invoke(eventCode, dictionary, senderId);
            }
            else
            {
                OnReciveEvent?.Invoke(eventCode, content, senderId);
            }
        }

        /// <summary>
        /// PUN calls this and the two handlers below by method name, so renaming any of them
        /// silently stops its notification.
        /// </summary>
        private void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
        {
            OnPlayerConnected?.Invoke(newPlayer.ID);
        }

        private void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
        {
            OnPlayerDisconnected?.Invoke(otherPlayer.ID);
        }

        private void OnMasterClientSwitched(PhotonPlayer newMasterClient)
        {
            OnChangeMaster?.Invoke(newMasterClient.ID);
        }
    }
}
