/*
 * Drives two kinds of countdowns from CustomUpdate: named loop timers that fire and restart, and
 * one-shot delay timers that fire once and are dropped. TimerInfo holds a period, the time left
 * and the callback.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.Timer.Interfaces;
using Engine.Extensions.Unity.Interfaces;

namespace Engine.Extensions.Timer.Controllers
{
	internal class TimerInfo
	{
		public float  Cooldown;
		public float  CurrentCooldown;
		public Action Callback;
	}

	public class TimerController<TTimerType> : ITimerController<TTimerType>,
	                                           IUpdatable
		where TTimerType : struct
	{
		private readonly IDictionary<TTimerType, TimerInfo> _loopTimers;
		private readonly List<TimerInfo> _delayTimers;

		public TimerController()
		{
			_loopTimers  = new Dictionary<TTimerType, TimerInfo>();
			_delayTimers = new List<TimerInfo>();
		}

		public void CreateSingleTimer(float delay, Action callback)
		{
			_delayTimers.Add(new TimerInfo
			{
				Cooldown        = delay,
				CurrentCooldown = delay,
				Callback        = callback
			});
		}

		public void CreateLoopTimer(TTimerType timerType, float cooldown, bool instantly, Action callback)
		{
			// Registering an existing key replaces that timer. With instantly set, the time left
			// starts at 0, so it fires on the next update.
			_loopTimers[timerType] = new TimerInfo
			{
				Cooldown        = cooldown,
				CurrentCooldown = instantly ? 0f : cooldown,
				Callback        = callback
			};
		}

		public void RemoveLoopTimer(TTimerType timerType)
		{
			if (_loopTimers.ContainsKey(timerType))
			{
				_loopTimers.Remove(timerType);
			}
		}

		public void CustomUpdate(float deltaTime)
		{
			// The keys are snapshotted and each one is looked up again, so callbacks can remove
			// loop timers mid-loop. A removed timer is then skipped.
			foreach (var timerType in new List<TTimerType>(_loopTimers.Keys))
			{
				TimerInfo timer;
				if (!_loopTimers.TryGetValue(timerType, out timer))
				{
					continue;
				}
				timer.CurrentCooldown -= deltaTime;
				// Fires at most once per update, and any overshoot is dropped. With a cooldown of
				// 1 and a delta of 0.4, the time left goes 0.6, 0.2, then -0.2, which fires and
				// resets to 1.
				if (timer.CurrentCooldown <= 0)
				{
					timer.CurrentCooldown = timer.Cooldown; 
					timer.Callback?.Invoke();
				}
			}

			foreach (var timer in _delayTimers.ToArray())
			{
				timer.CurrentCooldown -= deltaTime;
				if (timer.CurrentCooldown <= 0)
				{
					timer.Callback?.Invoke();
				}
			}
			// Expired one-shots are removed only after all of them have fired, and the array
			// snapshot lets callbacks add new timers during the loop.
			_delayTimers.RemoveAll(l => l.CurrentCooldown <= 0);
		}
	}
}
