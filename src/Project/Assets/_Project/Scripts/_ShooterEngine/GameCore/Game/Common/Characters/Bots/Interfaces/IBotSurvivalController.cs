/*
 * Declares an updatable, disposable survival bot controller. It has an initialization call and a
 * call that starts a flight on a given IAirplaneController.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBotSurvivalController : IUpdatable, IDisposable
    {
        void Initialization();
        
        void StartFlight(IAirplaneController airplane);
    }
}
