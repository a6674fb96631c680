/*
 * Reports disconnects to one callback from two paths. The first is Photon's connection-fail
 * message. The second is a per-frame check that forces a disconnect once ping has stayed above a
 * limit for longer than a timeout. The high-ping timer only advances while the check is enabled
 * and the client is connected.
 */
using System;
using Network.Interfaces;
using UnityEngine;

namespace Network.PhotonCloud
{
    public class PhotonDisconnectObserver : MonoBehaviour, INetworkDiconnectObserver
    {
        private Action _onDisconnect;
        private bool _disconnectByPing;
        /// <summary>
        /// Because int.MaxValue can never be exceeded, the ping check stays inert until
        /// SetMaxPingForDisconnect is called.
        /// </summary>
        private int _maxPing = int.MaxValue;
        private float _maxPingTimeout;
        private float _highPingTime;

        public void SetDisconnectCallback(Action onDisconnect)
        {
            _onDisconnect = onDisconnect;
        }

        public void SetDisconnectBackgroundTimeout(float timeout)
        {
            PhotonNetwork.BackgroundTimeout = timeout;
        }

        public void SetDisconnectByPingEnable(bool enable)
        {
            _disconnectByPing = enable;
            _highPingTime = 0f;
        }

        public void SetMaxPingForDisconnect(int maxPing, float timeout)
        {
            _maxPing = maxPing;
            _maxPingTimeout = timeout;
        }

        private void Update()
        {
            var highPing = _disconnectByPing && PhotonNetwork.connected && PhotonNetwork.GetPing() > _maxPing;
            // For example, with maxPing 300 and a 5 second timeout, more than five seconds of
            // consecutive frames above 300 triggers the disconnect. A single frame at or below 300
            // restarts the count.
            _highPingTime = highPing ? _highPingTime + Time.deltaTime : 0f;
            if (_highPingTime > _maxPingTimeout)
            {
                _highPingTime = 0f;
                PhotonNetwork.Disconnect();
                _onDisconnect?.Invoke();
            }
        }

        private void OnConnectionFail(DisconnectCause cause)
        {
            _onDisconnect?.Invoke();
        }
    }
}
