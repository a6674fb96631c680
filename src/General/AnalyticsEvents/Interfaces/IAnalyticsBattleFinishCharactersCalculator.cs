/*
 * Defines a disposable, per-frame character calculator for battle finish analytics. It is
 * initialized with the battle finish controller and a function that reports whether a round is in
 * progress.
 */
using System;
using Engine.Extensions.Unity.Interfaces;

namespace ShooterEngine.General.AnalyticsEvents.Interfaces
{
    public interface IAnalyticsBattleFinishCharactersCalculator : IUpdatable, IDisposable
    {
        void Initialize(IAnalyticsBattleFinishController analyticsBattleFinishController, Func<bool> roundInProgressFunc);
    }
}
