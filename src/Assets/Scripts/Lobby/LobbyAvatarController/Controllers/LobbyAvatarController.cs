/*
 * Keeps one animation controller per named lobby model, each bound to the LobbyAvatarAnimationView
 * on that model. It hands the selected model's data to the input controller, so button presses
 * animate that model.
 */
using System.Collections.Generic;
using Engine.LBV.Controllers;
using ShooterEngine.GameCore.Lobby.LobbyAvatarAnimationController.Views;
using ShooterEngine.GameCore.Lobby.LobbyAvatarController.Data;
using ShooterEngine.GameCore.Lobby.LobbyAvatarController.Interfaces;
using ShooterEngine.GameCore.Lobby.LobbyAvatarInputController.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Lobby.LobbyAvatarController.Controllers
{
    public class LobbyAvatarController : ILobbyAvatarController
    {
        private readonly ILobbyAvatarInputController _inputController;
        private readonly IDictionary<string, SkinModelData> _skinModels = new Dictionary<string, SkinModelData>();

        public LobbyAvatarController(ILobbyAvatarInputController inputController)
        {
            _inputController = inputController;
        }

        public void AddPlayerModel(string modelName, GameObject modelObject)
        {
            // Fully qualified because the simple name resolves to the
            // LobbyAvatarAnimationController namespace here.
            var animationController = new LobbyAvatarAnimationController.Controllers.LobbyAvatarAnimationController();
            animationController.Bind(modelObject.GetComponent<LobbyAvatarAnimationView>());
            // Assigning through the indexer replaces any earlier model with the same name.
            _skinModels[modelName] = new SkinModelData { AnimationController = animationController };
        }

        public void SelectModel(string modelName)
        {
            // An unregistered name throws KeyNotFoundException.
            _inputController.SetCurrentSkinModelData(_skinModels[modelName]);
        }
    }
}
