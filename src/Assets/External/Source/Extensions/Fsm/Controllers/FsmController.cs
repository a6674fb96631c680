/*
 * Runs a finite state machine in which moves are allowed only between state pairs that were
 * registered as transitions. Each transition carries an action that belongs to its target state.
 * In updatable mode, CustomUpdate runs the current state's action every tick. Otherwise the action
 * runs once, with 0, when the state is entered. Optional begin and end callbacks per state run
 * around each successful Advance. FsmState is the dictionary key that pairs the two states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Fsm.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using UnityEngine;

namespace Engine.Extensions.Fsm.Controllers
{
	public class FsmController<TState> : IFsmController<TState>,
	                                     IUpdatable
		where TState : struct
	{
		/// <summary>
		/// When false, CustomUpdate does nothing and Advance invokes the new state's action once
		/// instead.
		/// </summary>
		private readonly bool _updatable;
		/// <summary>
		/// Keyed by the (from, to) pair, so one target state can hold different actions depending
		/// on where it was entered from.
		/// </summary>
		private readonly IDictionary<FsmState<TState>, Action<float>> _transitions;
		private readonly IDictionary<TState, Action> _endTransitionActions;
		private readonly IDictionary<TState, Action> _beginTransitionActions;

		private TState _currentState;
		private Action<float> _currentStateAction;

		public FsmController(bool updatable)
		{
			_updatable                = updatable;
			_transitions              = new Dictionary<FsmState<TState>, Action<float>>();
			_endTransitionActions     = new Dictionary<TState, Action>();
			_beginTransitionActions = new Dictionary<TState, Action>();
		}

		public TState GetCurrentState()
		{
			return _currentState;
		}

		public void Initialize(TState startState)
		{
			_currentState = startState;

			// Picks the action of the first transition, in dictionary enumeration order, that ends
			// in startState. It is null when no such transition exists, and then CustomUpdate runs
			// nothing until the next Advance.
			_currentStateAction = _transitions.FirstOrDefault(t => t.Key.EndState.Equals(startState)).Value;
		}

		public void AddTransition(TState startState, TState endState, Action<float> action)
		{
			if (action == null)
			{
				throw new Exception("[FSM] Error. AddTransition action == null");
			}

			var fsmState = new FsmState<TState>(startState, endState);

			// A duplicate pair is logged and ignored, so the first registered action stays bound.
			if (_transitions.ContainsKey(fsmState))
			{
				Debug.LogErrorFormat("[FSM] Transition: {0} - {1} exists already", startState, endState);
				return;
			}

			_transitions.Add(fsmState, action);
		}

		public void SetBeginStateAction(TState state, Action action)
		{
			_beginTransitionActions[state] = action;
		}

		public void SetEndStateAction(TState state, Action action)
		{
			_endTransitionActions[state] = action;
		}

		public void Advance(TState state)
		{
			// Advancing to the current state is a silent no-op, so no callbacks run and no missing
			// self-transition is reported.
			if (_currentState.Equals(state))
			{
				return;
			}

			var fsmState = new FsmState<TState>(_currentState, state);

			if (_transitions.ContainsKey(fsmState))
			{
				// The begin callback of the new state runs before the end callback of the old one,
				// and both run while _currentState still holds the old state.
				InvokeBeginAction(state);
				InvokeEndAction(_currentState);

				_currentState       = state;
				_currentStateAction = _transitions[fsmState];

				if (!_updatable)
				{
					_currentStateAction?.Invoke(0f);
				}
			}
			else
			{
				// Unregistered pairs throw, and the current state and action stay unchanged.
				throw new ArgumentException($"Error. Not setted transiction for {_currentState}->{state}");
			}
		}

		private void InvokeEndAction(TState state)
		{
			if (_endTransitionActions.ContainsKey(state))
			{
				var action = _endTransitionActions[state];
				action?.Invoke();
			}
		}

		private void InvokeBeginAction(TState state)
		{
			if (_beginTransitionActions.ContainsKey(state))
			{
				var action = _beginTransitionActions[state];
				action?.Invoke();
			}
		}

		public void CustomUpdate(float deltaTime)
		{
			if (_updatable)
			{
				_currentStateAction?.Invoke(deltaTime);
			}
		}
	}

	internal class FsmState<TState>
	{
		public FsmState(TState startState, TState endState)
		{
			StartState = startState;
			EndState   = endState;
		}

		public TState StartState { get; }
		public TState EndState   { get; }

		public override bool Equals(object someObject)
		{
			if (someObject == null)
			{
				return false;
			}
			
			return someObject is FsmState<TState> && Equals((FsmState<TState>) someObject);
		}

		public bool Equals(FsmState<TState> other)
		{
			if (ReferenceEquals(null, other))
			{
				return false;
			}
			if (ReferenceEquals(this, other))
			{
				return true;
			}
			// Two keys are equal when both states match, which lets a freshly built pair find a
			// registered one in the dictionary.
			return StartState.Equals(other.StartState) && EndState.Equals(other.EndState);
		}

		public override int GetHashCode()
		{
			if (StartState == null || EndState == null)
			{
				return 0;
			}
			
			// For states whose hash codes are 1 and 2, this gives 17*23+1 = 392, then 392*23+2 =
			// 9018, so swapping the two states gives a different hash.
			var hash = 17;
			hash = (hash * 23) + StartState.GetHashCode();
			hash = (hash * 23) + EndState.GetHashCode();
			return hash;
		}
	}
}
