/*
 * Defines the lobby avatar input logic, which takes ELobbyAvatarInputLogicUnit commands. It
 * receives the current skin model data through SetCurrentSkinModelData.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.LobbyAvatarController.Data;
using ShooterEngine.GameCore.Lobby.LobbyAvatarInputController.Enums;

namespace ShooterEngine.GameCore.Lobby.LobbyAvatarInputController.Interfaces
{
    public interface ILobbyAvatarInputController : ILogic<ELobbyAvatarInputLogicUnit>
    {
        void SetCurrentSkinModelData(SkinModelData skinModelData);
    }
}
