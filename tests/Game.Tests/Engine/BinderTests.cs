/*
 * Checks that binding a logic object to a view carries events both ways and that disposing the
 * logic's binder stops all delivery. After Bind, each test class must have received a binder
 * through BinderInitialize, because the test reads their Binder fields. Each side subscribes to
 * one event unit and records every value it receives.
 */
using System.Collections.Generic;
using Engine.LBV.Controllers;
using Engine.LBV.Interfaces;
using UnityEngine;

namespace EngineTests
{
    public class BinderTests
    {
        private enum ETestLogicUnit
        {
            Score,
            Click
        }

        private class TestLogic : ILogic<ETestLogicUnit>
        {
            public IBinder<ETestLogicUnit> Binder;
            public readonly List<object> Received = new List<object>();

            public void BinderInitialize(IBinder<ETestLogicUnit> binder)
            {
                Binder = binder;
                // The logic side listens only for Click, so it records what the view's binder
                // sends under that unit.
                binder.AddListenerObject(ETestLogicUnit.Click, Received.Add);
            }
        }

        private class TestView : IView<ETestLogicUnit>
        {
            public IBinder<ETestLogicUnit> Binder;
            public readonly List<object> Received = new List<object>();

            public void BinderInitialize(IBinder<ETestLogicUnit> binder)
            {
                Binder = binder;
                binder.AddListenerObject(ETestLogicUnit.Score, Received.Add);
            }
        }

        [Fact]
        public void BinderCarriesEventsEachWayUntilDisposed()
        {
            UnityHost.Reset();
            var logic = new TestLogic();
            var view = new TestView();
            logic.Bind(view);

            // Score raised from the logic side reaches the view's list, but the second Score (6),
            // sent after Dispose, must not.
            logic.Binder.InvokeEvent(ETestLogicUnit.Score, 5);
            view.Binder.InvokeEvent(ETestLogicUnit.Click);
            logic.Binder.Dispose();
            logic.Binder.InvokeEvent(ETestLogicUnit.Score, 6);
            view.Binder.InvokeEvent(ETestLogicUnit.Click);

            Assert.Equal(new object[] { 5 }, view.Received);
            // Click was invoked with no argument, so the single recorded value is null; the Click
            // sent after Dispose adds nothing.
            Assert.Equal(new object[] { null }, logic.Received);
        }
    }
}
