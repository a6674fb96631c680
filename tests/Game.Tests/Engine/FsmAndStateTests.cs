/*
 * Checks that the FSM runs the callback of a transition added from the current state and moves to
 * its target. It must throw ArgumentException for a target with no transition from there.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.Fsm.Controllers;

namespace EngineTests
{
    public class FsmAndStateTests
    {
        private enum ETestState
        {
            Menu,
            Shop,
            Battle
        }

        [Fact]
        public void FsmRunsDefinedTransitionAndThrowsOnUndefined()
        {
            var entered = new List<ETestState>();
            var fsm = new FsmController<ETestState>(false);
            fsm.AddTransition(ETestState.Menu, ETestState.Shop, deltaTime => entered.Add(ETestState.Shop));
            fsm.Initialize(ETestState.Menu);

            fsm.Advance(ETestState.Shop);

            Assert.Equal(new[] { ETestState.Shop }, entered);
            Assert.Equal(ETestState.Shop, fsm.GetCurrentState());
            // Only Menu to Shop was added, so from Shop there is no way to Battle.
            Assert.Throws<ArgumentException>(() => fsm.Advance(ETestState.Battle));
        }
    }
}
