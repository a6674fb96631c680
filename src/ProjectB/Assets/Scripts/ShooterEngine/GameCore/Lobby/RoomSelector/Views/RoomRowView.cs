/*
 * Fills one row of the room list from an INetworkRoomInfo and routes its join button to a
 * caller-supplied callback with that room's Id, while JoinButtonSetState enables or disables the
 * button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Network.Interfaces.Data;

#pragma warning disable 0649

namespace ShooterEngine.GameCore.Lobby.RoomSelector.Views
{
    public class RoomRowView : MonoBehaviour
    {
        [SerializeField] private Text _roomNameText;
        [SerializeField] private Text _mapNameText;
        [SerializeField] private Text _maxPlayersText;
        [SerializeField] private Text _playerCountText;
        [SerializeField] private Button _joinButton;

        public void SetData(INetworkRoomInfo roomInfo, Action<string> joinAction)
        {
            _roomNameText.text = roomInfo.RoomName;
            _mapNameText.text = roomInfo.MapName;
            _maxPlayersText.text = roomInfo.MaxPlayers.ToString();
            // Occupancy shows as current over maximum, e.g. 3 players in a room of 8 gives "3/8".
            _playerCountText.text = $"{roomInfo.CountPlayers}/{roomInfo.MaxPlayers}";

            // Clearing old listeners first lets a row be refilled without its button also joining
            // a room set earlier.
            _joinButton.onClick.RemoveAllListeners();
            _joinButton.onClick.AddListener(() => joinAction?.Invoke(roomInfo.Id));
        }

        public void JoinButtonSetState(bool state)
        {
            _joinButton.interactable = state;
        }
    }
}
#pragma warning restore 0649
