/*
 * Declares an updatable camera. Play starts it from a SpawnPointInfo and takes an onComplited
 * callback, and Stop halts it.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints;
using ShooterEngine.GameCore.Game.Common.WalkingCamera.Enums;

namespace ShooterEngine.GameCore.Game.Common.WalkingCamera.Interfaces
{
    public interface IWalkingCamera: ILogic<EWalkingCameraLogicUnit>, IUpdatable
    {
        void Play(SpawnPointInfo pointInfo, Action onComplited);

        void Stop();
    }
}
