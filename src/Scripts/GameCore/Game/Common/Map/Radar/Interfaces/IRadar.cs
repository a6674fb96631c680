/*
 * Declares a radar that combines ERadarLogicUnit-keyed logic, updating, window behaviour and
 * disposal. Initialize supplies the player and two bounding points, northEast and southWest.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Map.Radar.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Map.Radar.Interfaces
{
    public interface IRadar : ILogic<ERadarLogicUnit>, IUpdatable, IWindow, IDisposable
    {
        void Initialize(IPlayer player, Vector3 northEast, Vector3 southWest);
    }
}
