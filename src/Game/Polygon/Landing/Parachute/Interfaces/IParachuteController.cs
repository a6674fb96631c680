/*
 * Defines the parachute logic. InitializeAirdrop sets it up, with timeToOpenParachute defaulting
 * to 1, and the logic raises OnAirDrop.
 */
using System;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Survival.Landing.Parachute.Enums;

namespace ShooterEngine.GameCore.Game.Survival.Landing.Parachute.Interfaces
{
    public interface IParachuteController : ILogic<EParachuteControllerLogicUnit>
    {
        void InitializeAirdrop(float timeToOpenParachute = 1f);
        event Action OnAirDrop;
    }
}
