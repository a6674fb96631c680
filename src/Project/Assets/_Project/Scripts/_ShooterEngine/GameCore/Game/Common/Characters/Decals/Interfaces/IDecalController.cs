/*
 * Declares an updatable, disposable decal controller keyed by EDecalLogicUnit. It has separate
 * switches for overall, nickname and HP visibility, and a maximum drawing distance.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Decals.Enums;

namespace ShooterEngine.GameCore.Game.Common.Characters.Decals.Interfaces
{
    public interface IDecalController : ILogic<EDecalLogicUnit>, IUpdatable, IDisposable
    {
        void SetVisible(bool state);
        void SetVisibleNickname(bool isVisible); 
        void SetVisibleHp(bool isVisible);
        void SetMaxDistanceForDraw(float distance);
    }
}
