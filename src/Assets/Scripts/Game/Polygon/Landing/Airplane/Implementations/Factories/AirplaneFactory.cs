/*
 * Builds an airplane ready to fly. It loads and instantiates the airplane prefab and resolves the
 * start and finish spawn points by id. It wires a new AirplaneController to the prefab's
 * AirplaneControllerView, and a new AirplaneCameraController to an AirplaneCameraView added onto
 * the main camera. The controller dependencies are injected into the factory once and passed to
 * every airplane it creates. Binding comes before Initialize because Initialize raises binder
 * events toward the view at once.
 */
using System;
using ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Implementations;
using ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Interfaces;
using ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Interfaces.Factories;
using ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Views;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using Engine.LBV.Controllers;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameTimeProvider;
using ShooterEngine.GameCore.Game.Survival.SpawnPoints.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Implementations.Factories
{
    public class AirplaneFactory : IAirplaneFactory
    {
        private const string AirplanePrefabPath = "Airplane";
        
        private readonly ISpawnPointProviderAirplane _spawnPointProviderAirplane;
        
        private readonly IUnityResourceProvider _resourceProvider;
        private readonly IAudioController _audioController;
        private readonly IGameRoundController _gameRoundController;
        private readonly IGameTimeProvider _gameTimeProvider;
        private readonly IUnityEventMediator _unityEventMediator;

        public AirplaneFactory(ISpawnPointProviderAirplane spawnPointProviderAirplane, 
            IUnityResourceProvider resourceProvider,
            IAudioController audioController, 
            IGameRoundController gameRoundController,
            IGameTimeProvider gameTimeProvider, 
            IUnityEventMediator unityEventMediator)
        {
            _spawnPointProviderAirplane = spawnPointProviderAirplane;
        
            _resourceProvider = resourceProvider;
            _audioController = audioController;
            _gameRoundController = gameRoundController;
            _gameTimeProvider = gameTimeProvider;
            _unityEventMediator = unityEventMediator;
        }

        public IAirplaneController CreateAirplane(string startPointId, string finishPointId)
        {
            var airplanePrefab = _resourceProvider.LoadAsset<GameObject>(AirplanePrefabPath);
            // A missing prefab fails with an exception before anything is instantiated.
            if (airplanePrefab == null)
            {
                throw new Exception($"Error. Airplane prefab at {AirplanePrefabPath} is null.");
            }

            var airplaneGameObject = GameObject.Instantiate(airplanePrefab);
            
            // Start reads the Position of both points, so the provider must return a point for
            // each id.
            var startPoint = _spawnPointProviderAirplane.GetSpawnPointById(startPointId);
            var endPoint = _spawnPointProviderAirplane.GetSpawnPointById(finishPointId);
            
            var airplaneController = new AirplaneController(_audioController, _gameRoundController, _gameTimeProvider, _unityEventMediator);
            var airplaneControllerView = airplaneGameObject.GetComponent<AirplaneControllerView>();
            // Binding to the view has to happen before Initialize, which immediately queries the
            // camera parent and pushes the starting position and direction.
            airplaneController.Bind(airplaneControllerView);

            var airplaneCameraController = new AirplaneCameraController();
            // Each call adds another AirplaneCameraView component to Camera.main. That component's
            // OnDestroy disposes its binder.
            var airplaneCameraView = Camera.main.gameObject.AddComponent<AirplaneCameraView>();
            airplaneCameraController.Bind(airplaneCameraView);
             
            airplaneController.Initialize(startPoint, endPoint);
            // The camera controller is attached only after Initialize, so AirplaneCameraController
            // is still unset while the flight is being started.
            airplaneController.SetAirplaneCameraController(airplaneCameraController);
            
            return airplaneController;
        }
    }
}
