/*
 * Delivers events to subscribers by event type. Subscribe finds every ISubscriber<T> interface an
 * object implements and records a weak reference under each of those interface types.
 * Publish<TEvent> looks up the list for ISubscriber<TEvent> and calls OnEvent on each live target.
 * Weak references let subscribers be garbage-collected without unsubscribing, and Publish drops
 * collected entries after delivery.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.EventAggregator.Interfaces;

namespace Engine.Extensions.EventAggregator.Controllers
{
    public class EventAggregator : IEventAggregator, System.IDisposable
    {
        /// <summary>
        /// Keyed by the closed ISubscriber&lt;T&gt; interface type, not by the event type itself.
        /// </summary>
        private readonly IDictionary<Type, List<WeakReference>> _eventSubscriberLists;

        public EventAggregator()
        {
            _eventSubscriberLists = new Dictionary<Type, List<WeakReference>>();
        }

        public void Subscribe(object subscriber)
        {
            var subscribeInterfacesTypeInObjectSubscriber = subscriber.GetType().GetInterfaces().Where(
                i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ISubscriber<>));

            // One weak reference is shared by every list this subscriber joins; subscribing the
            // same object twice adds it twice.
            var weakSubscriber = new WeakReference(subscriber);
            foreach (var interfaceType in subscribeInterfacesTypeInObjectSubscriber)
            {
                var subscribersListOfType = GetSubscribers(interfaceType);
                subscribersListOfType.Add(weakSubscriber);
            }
        }

        private List<WeakReference> GetSubscribers(Type subscriberType)
        {
            // Creates lists lazily, so publishing an event nobody listens to also registers an
            // empty list for that type.
            if (_eventSubscriberLists.ContainsKey(subscriberType) == false)
            {
                var newSubscriberList = new List<WeakReference>();
                _eventSubscriberLists.Add(subscriberType, newSubscriberList);
            }

            return _eventSubscriberLists[subscriberType];
        }

        public void Publish<TEvent>(TEvent eventToPublish)
        {
            // The key is built from the static TEvent, so only exact matches are found: an event
            // of a derived type published as that type does not reach subscribers of its base
            // type.
            var subscriberType = typeof(ISubscriber<>).MakeGenericType(typeof(TEvent));
            var subscribers = GetSubscribers(subscriberType);
            // Dead entries are gathered separately because removing them inside the foreach would
            // invalidate the enumerator.
            var deadSubscribers = new List<WeakReference>();
            foreach (var subscriber in subscribers)
            {
                if (subscriber.IsAlive)
                {
                    var singleSubscriber = (ISubscriber<TEvent>)subscriber.Target;
                    singleSubscriber.OnEvent(eventToPublish);
                }
                else
                {
                    deadSubscribers.Add(subscriber);
                }
            }

            if (deadSubscribers.Count > 0)
            {
                foreach (var deadSubscriber in deadSubscribers)
                {
                    subscribers.Remove(deadSubscriber);
                }
            }
        }

        public void Dispose()
        {
            _eventSubscriberLists.Clear();
        }
    }
}
