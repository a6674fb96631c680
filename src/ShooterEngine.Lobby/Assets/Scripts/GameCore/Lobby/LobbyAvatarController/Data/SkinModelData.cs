/*
 * Plain holder that groups a lobby skin's model object, transform points and animation controller
 * with its weapon object and weapon cooldown; it has no logic of its own.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Views;
using ShooterEngine.GameCore.Lobby.LobbyAvatarAnimationController.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Lobby.LobbyAvatarController.Data
{
    public class SkinModelData
    {
        public GameObject ModelObject { get; set; }
        public AvatarTransformPoints AvatarTransformPoins { get; set; }
        public ILobbyAvatarAnimationController AnimationController { get; set; }

        public GameObject WeaponObject { get; set; }
        public float WeaponCooldown { get; set; }
    }
}
