/*
 * Routes messages by the static type they are published as. Publish records the value as that
 * type's latest and calls the current subscribers at once. Subscribe registers a handler and
 * queues a replay of the latest value, and Tick, called each frame by Zenject, delivers the queued
 * replays.
 */
using System;
using System.Collections.Generic;

namespace TellaDor.ZMS
{
    /// <summary>
    /// Hands each message to the subscribers of the type it is published as; a new subscriber gets
    /// the last message of its type on the next frame.
    /// </summary>
    public class EventHUB : IEventHUB, Zenject.ITickable
    {
        /// <summary>
        /// Replays queued by Subscribe and drained by Tick.
        /// </summary>
        private readonly List<Action> _pending = new List<Action>();
        private readonly Dictionary<Type, List<Action<object>>> _subscribers = new Dictionary<Type, List<Action<object>>>();
        private readonly Dictionary<Type, object> _last = new Dictionary<Type, object>();

        public void Publish<T>(T message)
        {
            // Recorded even when there are no subscribers, so a later subscriber still gets it.
            _last[typeof(T)] = message;
            List<Action<object>> subscribers;
            if (_subscribers.TryGetValue(typeof(T), out subscribers))
            {
                subscribers.ForEach(subscriber => subscriber(message));
            }
        }

        public Subscription<T> Subscribe<T>(Action<T> subscriber)
        {
            if (!_subscribers.ContainsKey(typeof(T)))
            {
                _subscribers[typeof(T)] = new List<Action<object>>();
            }
            var subscription = new Subscription<T>(subscriber);
            _subscribers[typeof(T)].Add(subscription.Handler);
            object last;
            if (_last.TryGetValue(typeof(T), out last))
            {
                _pending.Add(() => subscription.Handler(last));
            }
            return subscription;
        }

        public void Tick()
        {
            // The list is copied and cleared first, so a subscription made inside a handler queues
            // its replay for the next Tick instead of changing the list being run.
            var pending = _pending.ToArray();
            _pending.Clear();
            Array.ForEach(pending, deliver => deliver());
        }

        public void UnSubscribe<T>(Subscription<T> subscription)
        {
            List<Action<object>> subscribers;
            if (subscription != null && _subscribers.TryGetValue(typeof(T), out subscribers))
            {
                subscribers.Remove(subscription.Handler);
            }
        }
    }
}
