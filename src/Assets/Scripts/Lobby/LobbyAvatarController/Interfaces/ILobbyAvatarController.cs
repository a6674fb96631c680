/*
 * Registers player models by name with their game objects and selects one of them by name.
 */
using UnityEngine;

namespace ShooterEngine.GameCore.Lobby.LobbyAvatarController.Interfaces
{
    public interface ILobbyAvatarController
    {
        void AddPlayerModel(string modelName, GameObject modelObject);
        void SelectModel(string modelName);
    }
}
