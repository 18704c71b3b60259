using System;

namespace TellaDor.Services.Bus
{
    /// <summary>
    /// Publishes a part of the vehicle's state on the data bus each time Write is called.
    /// </summary>
    public interface IBusWriter : IDisposable
    {
        void Write();
    }
}
