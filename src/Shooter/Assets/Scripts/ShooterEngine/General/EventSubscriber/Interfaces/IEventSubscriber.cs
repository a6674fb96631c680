/*
 * Declares two subscription contracts keyed by a value-type key: one whose callbacks take no
 * argument, and one whose callbacks receive the TValue passed to Invoke.
 */
using System;

namespace ShooterEngine.General.EventSubscriber.Interfaces
{
	/// <summary>
	/// The struct constraint limits keys to value types such as enums, so a key can never be null.
	/// </summary>
	public interface IEventSubscriber<TKey> where TKey : struct
	{
		void SetEnable(bool enable);
		void Subscribe(TKey inputEvent, Action callback);
		void Invoke(TKey buttonEvent);
		void UnSubscribe(TKey inputEvent, Action callback);
		void UnSubscribeAll();
	}

	public interface IEventSubscriber<TKey,TValue> where TKey : struct
	{
		void SetEnable(bool enable);
		void Subscribe(TKey inputEvent, Action<TValue> callback);
		void Invoke(TKey buttonEvent, TValue value);
		void UnSubscribe(TKey inputEvent, Action<TValue> callback);
		void UnSubscribeAll();
	}
}
