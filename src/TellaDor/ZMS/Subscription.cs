using System;

namespace TellaDor.ZMS
{
    /// <summary>
    /// A subscriber to the messages of one type, as the hub hands it back to unsubscribe with.
    /// </summary>
    public class Subscription<T>
    {
        public Subscription(Action<T> subscriber)
        {
            Subscriber = subscriber;
            Handler = message => subscriber((T)message);
        }

        public Action<T> Subscriber { get; private set; }

        internal Action<object> Handler { get; private set; }
    }
}
