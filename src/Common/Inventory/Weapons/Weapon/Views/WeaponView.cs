/*
 * Turns weapon logic events into scene work: pose, parenting, visibility and firing. A local shot
 * builds its origin and direction from either the main camera's viewport point or the bullet spawn
 * point, then adds the bullet's dispersion. Shot fires locally and sends position, normalized
 * direction and network time to other clients. Received data goes through NetworkShot to the same
 * Fire path without being sent again. Fire flashes, starts the bullet view and applies damage from
 * one raycast. RPCs go out only after SetRpcController has supplied a controller.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Components;
using Network.Interfaces;
using ShooterEngine.GameCore.Game.Common.Barrels.Views;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Views;
using ShooterEngine.GameCore.Game.Common.Inventory.Bullets.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Components;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Enums;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Weapon.Views
{
    public class WeaponView : MonoBehaviour, IView<EWeaponLogicUnit>
    {
        private const string RpcOnWeaponShot = "OnWeaponShot";
        private const string RpcOnPlayerReload = "OnPlayerReload";
        /// <summary>
        /// Used both as the depth of the camera aim point and as the ray length for ranged weapons.
        /// </summary>
        private const float ShotDistance = 1000f;
        /// <summary>
        /// Ray length for weapon types Default and Melee. This is the same split the factory uses
        /// to choose melee magazines and aim.
        /// </summary>
        private const float MeleeDistance = 2.5f;
        /// <summary>
        /// ~0 sets every bit of the mask, so the raycast tests every layer.
        /// </summary>
        private const int AllLayers = ~0;

        private IBinder<EWeaponLogicUnit> _binder;
        private INetworkRPCController _rpcController;
        private WeaponPoints _weaponPoints;
        private ShotFlashHolder _shotFlashHolder;
        /// <summary>
        /// Viewport coordinates where (0.5, 0.5) is the screen centre. SetViewportShotValues
        /// replaces them to move the aim point.
        /// </summary>
        private Vector2 _viewportShotValues = new Vector2(0.5f, 0.5f);

        private void Awake()
        {
            _weaponPoints = GetComponent<WeaponPoints>();
            _shotFlashHolder = GetComponentInChildren<ShotFlashHolder>();
        }

        public void BinderInitialize(IBinder<EWeaponLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerVector3(EWeaponLogicUnit.SetLookAtPosition, SetLookAtPosition);
            _binder.AddListenerObject(EWeaponLogicUnit.SetVisible, o => gameObject.SetActive((bool) o));
            // The null-conditional skips prefabs whose WeaponPoints has no hands object.
            _binder.AddListenerObject(EWeaponLogicUnit.SetVisibleHands, o => _weaponPoints.GetHands()?.SetActive((bool) o));
            _binder.AddListenerObject(EWeaponLogicUnit.SetHandsMaterial, o => { });
            _binder.AddListenerObject(EWeaponLogicUnit.SetRpcController, o => _rpcController = (INetworkRPCController) o);
            _binder.AddListenerObject(EWeaponLogicUnit.SetParent, SetParent);
            _binder.AddListenerVector2(EWeaponLogicUnit.SetViewportShotValues, values => _viewportShotValues = values);
            _binder.AddListenerObject(EWeaponLogicUnit.ShotToCameraDirection, ShotToCameraDirection);
            _binder.AddListenerObject(EWeaponLogicUnit.ShotToWeaponDirection, ShotToWeaponDirection);
            _binder.AddListenerObject(EWeaponLogicUnit.NetworkShot, NetworkShot);
            // Reload only notifies other clients, and does nothing before an RPC controller has
            // been set.
            _binder.AddListenerObject(EWeaponLogicUnit.Reload, o => _rpcController?.RPC(RpcOnPlayerReload, ERPCTargets.Others));
            _binder.AddListenerObject(EWeaponLogicUnit.Dispose, o => Destroy(gameObject));
        }

        private void SetLookAtPosition(Vector3 position)
        {
            // Points the weapon's forward axis from its own position toward the given world point.
            transform.rotation = Quaternion.LookRotation(position - transform.position);
        }

        private void SetParent(object someObject)
        {
            // worldPositionStays is false and the local pose is then zeroed, so the weapon sits
            // exactly on the parent's origin with the parent's rotation.
            transform.SetParent((Transform) someObject, false);
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
        }

        private void ShotToCameraDirection(object someObject)
        {
            IBullet bullet = (IBullet) someObject;
            Transform cameraTransform = Camera.main.transform;
            // Example: with (0.5, 0.5) and depth 1000 the target is the point 1000 units ahead
            // through the screen centre. Dispersion is added to the unit direction, so a
            // dispersion of (0.1, 0, 0) on forward (0, 0, 1) tilts the shot by about 5.7 degrees
            // once Shot normalizes it.
            Vector3 target = Camera.main.ViewportToWorldPoint(new Vector3(_viewportShotValues.x, _viewportShotValues.y, ShotDistance));
            Shot(cameraTransform.position, (target - cameraTransform.position).normalized + bullet.Dispersion, bullet);
        }

        private void ShotToWeaponDirection(object someObject)
        {
            IBullet bullet = (IBullet) someObject;
            // Aims along the weapon's own forward axis from the bullet spawn point instead of from
            // the camera.
            Shot(_weaponPoints.GetSpawnBulletTransform().position, transform.forward + bullet.Dispersion, bullet);
        }

        private void Shot(Vector3 position, Vector3 direction, IBullet bullet)
        {
            // Photon's network clock gives sender and receivers a shared timestamp for the same
            // shot.
            double shotTime = PhotonNetwork.time;
            Fire(position, direction.normalized, shotTime, bullet);
            // Only others are targeted because this client has just fired locally. The same
            // normalized direction is sent so both sides trace the same ray.
            _rpcController?.RPC(RpcOnWeaponShot, ERPCTargets.Others, position, direction.normalized, shotTime);
        }

        private void NetworkShot(object someObject)
        {
            NetworkShotData shotData = (NetworkShotData) someObject;
            // This path sends no RPC, so a received shot is never broadcast again.
            Fire(shotData.Position, shotData.Direction, shotData.ShotTime, shotData.Bullet);
        }

        private void Fire(Vector3 position, Vector3 direction, double shotTime, IBullet bullet)
        {
            _shotFlashHolder?.ShotFlashStart();
            bullet.InitializationView(position, direction, shotTime);

            EWeaponType weaponType = bullet.OwnerWeaponData.WeaponType;
            // Example: a Sniper ray reaches 1000 units, while a Melee or Default ray stops at 2.5.
            float distance = weaponType == EWeaponType.Default || weaponType == EWeaponType.Melee ? MeleeDistance : ShotDistance;
            // Only the first collider hit counts.
            if (Physics.Raycast(new Ray(position, direction), out RaycastHit hit, distance, AllLayers))
            {
                // Both HitCollider and BarrelView are looked up on the hit collider's parents. One
                // hit can reach both, and geometry with neither component is ignored.
                hit.collider.GetComponentInParent<HitCollider>()?.Hit(bullet.OwnerId, bullet.OwnerWeaponData, bullet.Damage);
                hit.collider.GetComponentInParent<BarrelView>()?.Hit(bullet);
            }
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
