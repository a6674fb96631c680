/*
 * Camera shaker logic that can be bound through ECameraShakerLogicUnit.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.CameraShaker.Enums;

namespace ShooterEngine.GameCore.Game.Common.CameraShaker.Interfaces
{
    public interface ICameraShaker : ILogic<ECameraShakerLogicUnit>
    {
    }
}
