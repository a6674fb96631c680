/*
 * Matches, creates, joins and lists Photon rooms, and reads the current room's game mode and id.
 * Each request stores a single completion callback. Photon's joined, failed and disconnected
 * messages resolve it through Complete, which clears state before invoking the callback. A random
 * join also stores room options, so a failed random join falls back to creating a room with them.
 * Only one request is tracked at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Network.Interfaces;
using Network.Interfaces.Data;
using Network.Model;
using UnityEngine;

namespace Network.PhotonCloud
{
    public class PhotonRooms<TGameMode> : MonoBehaviour, INetworkMatchmaking<TGameMode>, INetworkRoomCreator<TGameMode>, INetworkRoomJoiner<TGameMode>, INetworkRoomsProvider, INetworkRoomDataProvider<TGameMode> where TGameMode : struct
    {
        /// <summary>
        /// GetRooms and GetGameMode look values up by these names, so changing one stops rooms
        /// created under the old key from being read.
        /// </summary>
        private const string MapKeyProperty = "mapKey";
        private const string GameModeProperty = "C2";
        private const string ClosedProperty = "C4";
        private const string DangerProperty = "C5";
        private const string ABGroupProperty = "C7";

        private Action<bool> _onComplete;
        private RoomOptions _roomOptionsIfNoneFound;

        public void JoinOrCreateRoom(string mapKey, int maxPlayers, TGameMode gameMode, string sqlFilter, int danger, int abGroup, Action<bool> onComplete)
        {
            _roomOptionsIfNoneFound = CreateRoomOptions(mapKey, maxPlayers, gameMode, danger, abGroup);
            // The returned bool only says the request was sent; the outcome arrives later through
            // OnJoinedRoom or OnPhotonRandomJoinFailed. maxPlayers is cast to byte, so 300 would
            // become 44.
            Wait(PhotonNetwork.JoinRandomRoom(null, (byte)maxPlayers, MatchmakingMode.FillRoom, null, sqlFilter), onComplete);
        }

        public void CreateJoinRoom(string roomName, string mapKey, int maxPlayers, TGameMode gameMode, int danger, int abGroup, Action<bool> onComplete)
        {
            Wait(PhotonNetwork.CreateRoom(roomName, CreateRoomOptions(mapKey, maxPlayers, gameMode, danger, abGroup), null), onComplete);
        }

        public void JoinToRoom(string roomId, Action<bool> onComplete)
        {
            Wait(PhotonNetwork.JoinRoom(roomId), onComplete);
        }

        public IEnumerable<INetworkRoomInfo> GetRooms()
        {
            // A room counts as closed only when its closed property is the exact string TRUE. Any
            // other value, or a value that is not a string, reads as open.
            return PhotonNetwork.GetRoomList().Select(room => new NetworkRoomInfo(
                room.Name,
                room.Name,
                room.CustomProperties[MapKeyProperty] as string,
                room.PlayerCount,
                room.MaxPlayers,
                room.CustomProperties[ClosedProperty] as string == "TRUE"));
        }

        public TGameMode GetGameMode()
        {
            var gameMode = PhotonNetwork.room?.CustomProperties[GameModeProperty] as string;
            // CreateRoomOptions stores the mode as its name via ToString, and it is parsed back
            // here. With no room or no property, the default value is returned. A name that is not
            // a member makes Enum.Parse throw.
            return gameMode == null ? default(TGameMode) : (TGameMode)Enum.Parse(typeof(TGameMode), gameMode);
        }

        public string GetRoomId()
        {
            return PhotonNetwork.room?.Name;
        }

        private static RoomOptions CreateRoomOptions(string mapKey, int maxPlayers, TGameMode gameMode, int danger, int abGroup)
        {
            return new RoomOptions
            {
                MaxPlayers = (byte)maxPlayers,
                CustomRoomProperties = new Hashtable
                {
                    { MapKeyProperty, mapKey },
                    { GameModeProperty, gameMode.ToString() },
                    { ClosedProperty, "FALSE" },
                    { DangerProperty, danger },
                    { ABGroupProperty, abGroup }
                },
                CustomRoomPropertiesForLobby = new[] { MapKeyProperty, GameModeProperty, ClosedProperty, DangerProperty, ABGroupProperty }
            };
        }

        private void Wait(bool sent, Action<bool> onComplete)
        {
            // A failed send reports false at once and clears any earlier callback. A successful
            // send replaces the stored callback, so an earlier pending request is no longer
            // answered.
            _onComplete = sent ? onComplete : null;
            if (!sent)
            {
                onComplete?.Invoke(false);
            }
        }

        private void Complete(bool result)
        {
            var onComplete = _onComplete;
            // State is cleared before invoking, so the callback can start a new request without
            // having it wiped afterwards.
            _onComplete = null;
            _roomOptionsIfNoneFound = null;
            onComplete?.Invoke(result);
        }

        private void OnJoinedRoom()
        {
            Complete(true);
        }

        private void OnPhotonRandomJoinFailed(object[] codeAndMsg)
        {
            // While a request is pending, a failed random join creates a room with the saved
            // options and a null name, so the server picks the name. The result then arrives
            // through OnJoinedRoom or OnPhotonCreateRoomFailed. If that create cannot even be
            // sent, the request fails.
            if (_onComplete != null && !PhotonNetwork.CreateRoom(null, _roomOptionsIfNoneFound, null))
            {
                Complete(false);
            }
        }

        private void OnPhotonCreateRoomFailed(object[] codeAndMsg)
        {
            Complete(false);
        }

        private void OnPhotonJoinRoomFailed(object[] codeAndMsg)
        {
            Complete(false);
        }

        /// <summary>
        /// A disconnect during a request reports failure. With nothing pending, Complete invokes
        /// nothing.
        /// </summary>
        private void OnDisconnectedFromPhoton()
        {
            Complete(false);
        }
    }
}
