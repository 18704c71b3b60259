using System;

namespace TellaDor.ZMS
{
    /// <summary>
    /// The hub through which HUD widgets publish what they show.
    /// </summary>
    public interface IEventHUB
    {
        void Publish<T>(T message);

        Subscription<T> Subscribe<T>(Action<T> subscriber);

        void UnSubscribe<T>(Subscription<T> subscription);
    }
}
