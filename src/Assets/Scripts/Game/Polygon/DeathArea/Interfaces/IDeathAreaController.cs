/*
 * Defines a disposable death area logic driven by EDeathAreaLogicUnit commands. It is initialized
 * with a start size and then run. It exposes its visibility, diameter and position, raises
 * OnChangeShow with a bool, and tests whether a point lies within its radius.
 */
using System;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Survival.DeathArea.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Survival.DeathArea.Interfaces
{
    public interface IDeathAreaController : ILogic<EDeathAreaLogicUnit>, IDisposable
    {
        event Action<bool> OnChangeShow;
        
        bool IsShow { get; }
        float Diameter { get; }
        Vector3 Position { get; }
        void Initialize(float startSize);
        void Run();
        bool CheckPointInRadius(Vector3 point);
    }
}
