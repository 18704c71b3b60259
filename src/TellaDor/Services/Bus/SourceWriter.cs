/*
 * Writes a fixed set of bus keys, calling key i's value function afresh on each Write so the bus
 * gets the current value, not one taken at construction.
 */
using System;

namespace TellaDor.Services.Bus
{
    /// <summary>
    /// Writes each key's value as read from its source every time.
    /// </summary>
    public class SourceWriter : IBusWriter
    {
        private readonly IDataBusService _bus;
        private readonly DataBusKey[] _keys;
        private readonly Func<object>[] _values;

        public SourceWriter(IDataBusService bus, DataBusKey[] keys, params Func<object>[] values)
        {
            _bus = bus;
            _keys = keys;
            _values = values;
        }

        public void Write()
        {
            for (int i = 0; i < _keys.Length; i++)
            {
                _bus.Write(_keys[i], _values[i]());
            }
        }

        /// <summary>
        /// Holds nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
