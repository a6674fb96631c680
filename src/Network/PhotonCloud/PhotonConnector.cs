/*
 * Adapts PhotonNetwork calls to INetworkConnector's callback style. Each connect method records
 * one success and one failure callback through Wait, and the Photon messages this component
 * receives resolve them through Complete. Only one request is pending at a time, so a new call
 * replaces any earlier callbacks. Configure must run first, because it sets the game version that
 * ConnectToGameServer sends.
 */
using System;
using LitJson;
using Network.Interfaces;
using PluginWrappers.PhotonTypes;
using UnityEngine;

namespace Network.PhotonCloud
{
    public class PhotonConnector : MonoBehaviour, INetworkConnector
    {
        private string _gameVersion;
        private Action _onSuccess;
        private Action _onFail;
        /// <summary>
        /// When true, a region connection is in progress: OnConnectedToPhoton is ignored and
        /// OnConnectedToMaster completes it. When false, the name-server connection completes on
        /// OnConnectedToPhoton.
        /// </summary>
        private bool _awaitMaster;

        public bool JoinedInLobby => PhotonNetwork.insideLobby;

        public void Configure(string configPath)
        {
            var config = JsonMapper.ToObject<PhotonConfig>(Resources.Load<TextAsset>(configPath).text);
            _gameVersion = config.GameVersion;
            new PhotonCustomTypesBuilder().Initialization();
        }

        public void ConnectToNameServer(Action onConnected, Action onFail)
        {
            _awaitMaster = false;
            Wait(PhotonNetwork.networkingPeer.ConnectToNameServer(), onConnected, onFail);
        }

        public void ConnectToGameServer(CloudRegionCode region, Action onConnected, Action onFail)
        {
            _awaitMaster = true;
            Wait(PhotonNetwork.ConnectToRegion(region, _gameVersion), onConnected, onFail);
        }

        public void ConnectAndJoinLobby(string lobbyName, Action onJoined, Action onFail)
        {
            Wait(PhotonNetwork.JoinLobby(new TypedLobby(lobbyName, LobbyType.SqlLobby)), onJoined, onFail);
        }

        public void SetNickname(string nickname)
        {
            PhotonNetwork.playerName = nickname;
        }

        public void Disconnect()
        {
            PhotonNetwork.Disconnect();
        }

        private void Wait(bool sent, Action onSuccess, Action onFail)
        {
            // If the request was not sent, nothing stays pending and onFail runs at once.
            _onSuccess = sent ? onSuccess : null;
            _onFail = sent ? onFail : null;
            if (!sent)
            {
                onFail?.Invoke();
            }
        }

        private void Complete(bool success)
        {
            // Callbacks are cleared before invoking, so a callback may start the next request
            // without its own callbacks being wiped.
            var callback = success ? _onSuccess : _onFail;
            _onSuccess = null;
            _onFail = null;
            callback?.Invoke();
        }

        private void OnConnectedToPhoton()
        {
            if (!_awaitMaster)
            {
                Complete(true);
            }
        }

        private void OnConnectedToMaster()
        {
            Complete(true);
        }

        private void OnJoinedLobby()
        {
            Complete(true);
        }

        private void OnDisconnectedFromPhoton()
        {
            Complete(false);
        }
    }
}
