/*
 * Fans out per-frame updates and application quit and pause notifications from one caller to
 * registered listeners. The owner calls CustomUpdate, OnApplicationQuit and OnApplicationPause,
 * each of which forwards to its own list in registration order; CustomUpdate then also raises
 * OnUpdate for delegate subscribers. Register and UnRegister keep each list free of duplicates,
 * and Dispose empties all lists and drops OnUpdate subscribers.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;

namespace Engine.Extensions.Unity.UnityEventMediator.Controllers
{
	public class UnityEventMediator : IUnityEventMediator,
	                                  IUpdatable,
	                                  IApplicationQuitListener,
	                                  IApplicationPauseListener,
	                                  IDisposable
	{
		private readonly IList<IUpdatable> _updatables;
		private readonly IList<IApplicationQuitListener> _quitListeners;
		private readonly IList<IApplicationPauseListener> _pauseListeners;

		public UnityEventMediator()
		{
			_updatables     = new List<IUpdatable>();
			_quitListeners  = new List<IApplicationQuitListener>();
			_pauseListeners = new List<IApplicationPauseListener>();
		}

		public event Action<float> OnUpdate;

		public void CustomUpdate(float deltaTime)
		{
			// Count is read on every pass, so a listener registered during the loop runs in this
			// same frame, while a listener that unregisters itself shifts later items down and the
			// next one is passed over this frame.
			for (var i = 0; i < _updatables.Count; i++)
			{
				_updatables[i].CustomUpdate(deltaTime);
			}

			// Event subscribers run after all registered updatables and receive the same
			// deltaTime.
			OnUpdate?.Invoke(deltaTime);
		}

		public void OnApplicationQuit()
		{
			for (var i = 0; i < _quitListeners.Count; i++)
			{
				_quitListeners[i].OnApplicationQuit();
			}
		}

		public void OnApplicationPause(bool pauseStatus)
		{
			for (var i = 0; i < _pauseListeners.Count; i++)
			{
				_pauseListeners[i].OnApplicationPause(pauseStatus);
			}
		}

		/// <summary>
		/// Contains uses equality, so registering the same instance twice leaves a single entry,
		/// which is updated once per frame.
		/// </summary>
		public void Register(IUpdatable updatable)
		{
			if (!_updatables.Contains(updatable))
			{
				_updatables.Add(updatable);
			}
		}

		public void Register(IApplicationQuitListener applicationQuitListener)
		{
			if (!_quitListeners.Contains(applicationQuitListener))
			{
				_quitListeners.Add(applicationQuitListener);
			}
		}

		public void Register(IApplicationPauseListener applicationPauseListener)
		{
			if (!_pauseListeners.Contains(applicationPauseListener))
			{
				_pauseListeners.Add(applicationPauseListener);
			}
		}

		public void UnRegister(IUpdatable updatable)
		{
			if (_updatables.Contains(updatable))
			{
				_updatables.Remove(updatable);
			}
		}

		public void UnRegister(IApplicationQuitListener applicationQuitListener)
		{
			if (_quitListeners.Contains(applicationQuitListener))
			{
				_quitListeners.Remove(applicationQuitListener);
			}
		}

		public void UnRegister(IApplicationPauseListener applicationPauseListener)
		{
			if (_pauseListeners.Contains(applicationPauseListener))
			{
				_pauseListeners.Remove(applicationPauseListener);
			}
		}
		
		public void Dispose()
		{
			OnUpdate = null;
			
			_updatables.Clear();
			_quitListeners.Clear();
			_pauseListeners.Clear();
		}
	}
}
