/*
 * Defines a disposable region selector that is updated each frame and generic over a struct region
 * type. It is filled with a region array and a current region, and then reports the
 * SelectedRegion.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Login.Enums;

namespace ShooterEngine.GameCore.Login.Interfaces
{
    public interface ISelectRegionController<TRegion> : ILogic<ESelectRegionLogicUnit>, IUpdatable, IDisposable where TRegion : struct
    {
        TRegion SelectedRegion { get; }

        void InitializeRegions(TRegion[] regions, TRegion currentRegion);
    }
}
