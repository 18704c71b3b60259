using System;
using System.Collections.Generic;

namespace TellaDor.ZMS
{
    /// <summary>
    /// Hands each message to the subscribers of the type it is published as.
    /// </summary>
    public class EventHUB : IEventHUB
    {
        private readonly Dictionary<Type, List<Action<object>>> _subscribers = new Dictionary<Type, List<Action<object>>>();

        public void Publish<T>(T message)
        {
            List<Action<object>> subscribers;
            if (_subscribers.TryGetValue(typeof(T), out subscribers))
            {
                subscribers.ForEach(subscriber => subscriber(message));
            }
        }

        public void Subscribe<T>(Action<T> subscriber)
        {
            if (!_subscribers.ContainsKey(typeof(T)))
            {
                _subscribers[typeof(T)] = new List<Action<object>>();
            }
            _subscribers[typeof(T)].Add(message => subscriber((T)message));
        }
    }
}
