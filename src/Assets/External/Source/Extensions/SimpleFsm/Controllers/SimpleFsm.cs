/*
 * Runs a state machine in which any registered state can be entered from any other. The state
 * passed to the constructor is current from the start. Each state has one per-tick action that
 * CustomUpdate invokes, plus optional end and begin callbacks that Advance runs. Nothing runs
 * until that state's action is added with AddState.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.SimpleFsm.Interfaces;
using Engine.Extensions.Unity.Interfaces;

namespace Engine.Extensions.SimpleFsm.Controllers
{
	public class SimpleFsm<TState> : ISimpleFsm<TState>,
	                                IUpdatable
		where TState : struct
	{
		private readonly IDictionary<TState, Action<float>> _states;
		private readonly IDictionary<TState, Action>        _beginStateActions;
		private readonly IDictionary<TState, Action>        _endStateActions;

		private Action<float> _currentStateAction;

		public TState CurrentState { get; private set; }

		public SimpleFsm(TState currentState)
		{
			CurrentState = currentState;

			_states            = new Dictionary<TState, Action<float>>();
			_beginStateActions = new Dictionary<TState, Action>();
			_endStateActions   = new Dictionary<TState, Action>();
		}
		
		public void AddState(TState state, Action<float> action)
		{
			if (!_states.ContainsKey(state))
			{
				_states[state] = action;

				// Binds the first action registered for the starting state, so ticking works
				// without an Advance.
				if (state.Equals(CurrentState) && _currentStateAction == null)
				{
					_currentStateAction = action;
				}
			}
			else
			{
				throw new Exception($"Error. Acton for {state} exists already");
			}
		}

		public void Advance(TState state)
		{
			if (_states.ContainsKey(state))
			{
				// The old state's end callback runs before the new state's begin callback.
				// Advancing to the current state runs both callbacks again.
				if (_endStateActions.ContainsKey(CurrentState))
				{
					var action = _endStateActions[CurrentState];
					action?.Invoke();
				}

				if (_beginStateActions.ContainsKey(state))
				{
					var action = _beginStateActions[state];
					action?.Invoke();
				}

				CurrentState        = state;
				_currentStateAction = _states[state];
			}
			else
			{
				// An unregistered target throws, and the current state is kept.
				throw new Exception($"Error. Action for {state} - not setted");
			}
		}

		public void SetBeginStateAction(TState state, Action action)
		{
			_beginStateActions[state] = action;
		}

		public void SetEndStateAction(TState state, Action action)
		{
			_endStateActions[state] = action;
		}

		public void CustomUpdate(float deltaTime)
		{
			if (_currentStateAction == null)
			{
				return;
			}

			_currentStateAction.Invoke(deltaTime);
		}
	}
}
