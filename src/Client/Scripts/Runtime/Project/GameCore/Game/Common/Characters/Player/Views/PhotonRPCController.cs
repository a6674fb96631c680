/*
 * Sends and receives Photon PUN remote calls for one player object. RPC forwards a call name and
 * arguments through the PhotonView found in Awake. The [PunRPC] methods apply incoming shot,
 * death, spawn and reload events to the player set through SetPlayer, which must be called before
 * any such call arrives. Death, spawn and reload act only on messages from other clients; the shot
 * handler has no such check.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using Network.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Player.Views
{
    [RequireComponent(typeof(PhotonView))]
    public class PhotonRPCController : MonoBehaviour, INetworkRPCController
    {
        private PhotonView _photonView;
        private IPlayer _player;

        private void Awake()
        {
            _photonView = GetComponent<PhotonView>();
        }

        public void SetPlayer(IPlayer player)
        {
            _player = player;
        }

        public void RPC(string rpcName, ERPCTargets targets, params object[] parameters)
        {
            // Only ERPCTargets.All goes to all clients including this one; every other value maps
            // to PhotonTargets.Others.
            _photonView.RPC(rpcName, targets == ERPCTargets.All ? PhotonTargets.All : PhotonTargets.Others, parameters);
        }

        [PunRPC]
        public void OnWeaponShot(Vector3 position, Vector3 direction, double shotTime,
            PhotonMessageInfo photonMessageInfo)
        {
            _player.WeaponsContainer.CurrentWeapon?.NetworkShot(position, direction, shotTime);
        }

        [PunRPC]
        public void OnPlayerDie(int weaponType, int hitType, int damageType, int damageOwnerId, int weaponId, int[] assistsIds, PhotonMessageInfo photonMessageInfo)
        {
            if(!photonMessageInfo.sender.IsLocal)
            {
                // Integers arrive as sent and are cast to the enums without range checks, so the
                // sender's enum values must match these definitions.
                _player.Model.RaiseDieEvent((EHitType)hitType, (EWeaponType)weaponType,(EDamageType)damageType, damageOwnerId, weaponId, assistsIds);
                _player.Die();
            }
        }
        
        [PunRPC]
        public void OnPlayerSpawn(bool isAirdropSpawn, bool invulnerability, PhotonMessageInfo photonMessageInfo)
        {
            if(!photonMessageInfo.sender.IsLocal)
            {
                // Airdrop and invulnerability are set up before Spawn; a null AvatarsContainer
                // just skips the airdrop.
                if(isAirdropSpawn) _player.AvatarsContainer?.ParachuteController.InitializeAirdrop(1f);
                if(invulnerability) _player.StartInvulnerability();
                _player.Spawn();
            }
        }
        
        [PunRPC]
        public void OnPlayerReload(PhotonMessageInfo photonMessageInfo)
        {
            if(!photonMessageInfo.sender.IsLocal)
            {
                _player.WeaponsContainer.CurrentWeapon?.WeaponAnimatorController.Reload();
            }
        }
    }
}
