/*
 * Builds barrels. Each one takes a pooled "Barrel" prefab instance, parents it under
 * "_BarrelsParent" and initializes its BarrelView with the pool. It then wraps the instance in a
 * new Barrel logic object bound to that view and registers it in storage before returning it. Both
 * public methods use the Standard barrel settings. CreateBarrelStart keeps the configured hit
 * points and leaves placement to the caller. CreateBarrel overrides the hit points and places the
 * barrel immediately, taking the same position-and-hp pair that BarrelSyncData holds.
 */
using ShooterEngine.General.Pool.Interfaces;
using ShooterEngine.GameCore.Game.Common.Barrels.BarrelsInfoDataProvider.Data;
using ShooterEngine.GameCore.Game.Common.Barrels.BarrelsInfoDataProvider.Interfaces;
using ShooterEngine.GameCore.Game.Common.Barrels.Enums;
using ShooterEngine.GameCore.Game.Common.Barrels.Interfaces;
using ShooterEngine.GameCore.Game.Common.Barrels.Views;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using Engine.Extensions.AudioController.Interfaces;
using Engine.LBV.Controllers;
using Network.Interfaces;
using UnityEngine;
using ShooterEngine.GameCore.Game.Common.GameObjectParentStorage.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Barrels.Implementations
{
    public class BarrelsFactory : IBarrelsFactory
    {
        private const string BarrelPrefabName = "Barrel";
        
        private const string DropitemsParentName = "_BarrelsParent";
        
        private readonly IPoolWrapper _poolWrapper;
        private readonly IBarrelsStorage _barrelsStorage;
        private readonly IBarrelsInfoDataProvider _barrelsInfoDataProvider;
        private readonly ICharactersStorage _charactersStorage;
        private readonly I3DAudioController _audioController;
        private readonly INetworkEventSystem _networkEventSystem;
        private readonly IGameObjectParentStorage _gameObjectParentStorage;

        public BarrelsFactory(IPoolWrapper poolWrapper, 
                              IBarrelsStorage barrelsStorage,
                              IBarrelsInfoDataProvider barrelsInfoDataProvider,
                              ICharactersStorage charactersStorage,
                              I3DAudioController audioController,
                              INetworkEventSystem networkEventSystem,
                              IGameObjectParentStorage gameObjectParentStorage)
        {
            _poolWrapper = poolWrapper;
            _barrelsStorage = barrelsStorage;
            _barrelsInfoDataProvider = barrelsInfoDataProvider;
            _charactersStorage = charactersStorage;
            _audioController = audioController;
            _networkEventSystem = networkEventSystem;
            _gameObjectParentStorage = gameObjectParentStorage;
        }
        
        public IBarrel CreateBarrelStart()
        {
            // The barrel stays at the world origin until the caller calls SetPosition, as
            // BarrelsSpawner does.
            BarrelsData barrelsData = _barrelsInfoDataProvider.GetBarrelData(EBarrelType.Standard);
            return Create(barrelsData);
        }
        
        public IBarrel CreateBarrel(Vector3 position, int hp)
        {
            BarrelsData barrelsData = _barrelsInfoDataProvider.GetBarrelData(EBarrelType.Standard);
            // The hp must be set before Create, because Barrel reads Hp only in its constructor.
            // Passing 40 starts the barrel at 40.
            barrelsData.Hp = hp;
            IBarrel iBarrel = Create(barrelsData);
            
            // This runs after Bind inside Create, because SetPosition forwards the position
            // through the binder.
            iBarrel.SetPosition(position);
            return iBarrel;
        }
        
        private IBarrel Create(BarrelsData data)
        {
            // Spawned at the origin with no rotation, so placement always comes from a later
            // SetPosition.
            GameObject gameObject = _poolWrapper.Spawn(BarrelPrefabName, Vector3.zero, Quaternion.identity);
            _gameObjectParentStorage.AttachObject(DropitemsParentName, gameObject.transform);
            BarrelView barrelView = gameObject.GetComponent<BarrelView>();
            barrelView.Initialize(_poolWrapper);
            
            Barrel inventoryDropitem = new Barrel(_barrelsStorage,
                                                    data,
                                                    _charactersStorage,
                                                    _audioController,
                                                    _networkEventSystem);
            // Binding happens before registration, so OnAddBarrel listeners receive a barrel
            // already linked to its view.
            inventoryDropitem.Bind(barrelView);

            // Add raises OnAddBarrel.
            _barrelsStorage.Add(inventoryDropitem);
            return inventoryDropitem;
        }
    }
} 
