/*
 * Defines the airplane as a disposable logic that is updated each frame. Initialize gives it a
 * spawn point and a destination point. It exposes its position and the transform that parents the
 * camera, and it raises OnJumpArea with a bool. Its airplane camera controller is supplied from
 * outside through SetAirplaneCameraController. GetJumpPoint returns a jump point as a
 * SpawnPointInfo.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Interfaces
{
    public interface IAirplaneController : ILogic<EAirplaneControllerLogicUnit>, IUpdatable, IDisposable
    {
        event Action<bool> OnJumpArea;
        Vector3 Position { get; }
        IAirplaneCameraController AirplaneCameraController { get; }
        Transform CameraTransformParent { get; }
        void Initialize(SpawnPointInfo spawnPoint, SpawnPointInfo destinationPoint);
        void SetAirplaneCameraController(IAirplaneCameraController airplaneCameraController);
        SpawnPointInfo GetJumpPoint();
    }
}
