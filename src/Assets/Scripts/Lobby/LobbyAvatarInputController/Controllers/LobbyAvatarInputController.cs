/*
 * Turns the view's jump and shot button messages into Jump and FistAttack animations on whichever
 * skin model is currently set.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Lobby.LobbyAvatarController.Data;
using ShooterEngine.GameCore.Lobby.LobbyAvatarInputController.Enums;
using ShooterEngine.GameCore.Lobby.LobbyAvatarInputController.Interfaces;

namespace ShooterEngine.GameCore.Lobby.LobbyAvatarInputController.Controllers
{
    public class LobbyAvatarInputController : ILobbyAvatarInputController
    {
        private IBinder<ELobbyAvatarInputLogicUnit> _binder;
        private SkinModelData _skinModelData;

        public void BinderInitialize(IBinder<ELobbyAvatarInputLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ELobbyAvatarInputLogicUnit.JumpFromView, JumpFromView);
            _binder.AddListenerObject(ELobbyAvatarInputLogicUnit.ShotFromView, ShotFromView);
        }

        /// <summary>
        /// Only the reference is stored, so later presses use whatever model was set last.
        /// </summary>
        public void SetCurrentSkinModelData(SkinModelData skinModelData)
        {
            _skinModelData = skinModelData;
        }

        private void JumpFromView(object someObject)
        {
            // Presses before any model is set are ignored by the null-conditional.
            _skinModelData?.AnimationController.PlayAnimation(EAnimationType.Jump);
        }

        private void ShotFromView(object someObject)
        {
            // Shot maps to the FistAttack animation.
            _skinModelData?.AnimationController.PlayAnimation(EAnimationType.FistAttack);
        }
    }
}
