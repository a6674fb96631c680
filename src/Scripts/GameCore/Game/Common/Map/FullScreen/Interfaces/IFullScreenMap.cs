/*
 * Declares the full-screen map window, which is updatable and disposable. It is initialized with
 * the player and two Vector3 positions named northEast and southWest.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Map.FullScreen.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Map.FullScreen.Interfaces
{
    public interface IFullScreenMap : ILogic<EFullScreenMapLogicUnit>, IUpdatable, IWindow, IDisposable
    {
        void Initialize(IPlayer player, Vector3 northEast, Vector3 southWest);
    }
}
