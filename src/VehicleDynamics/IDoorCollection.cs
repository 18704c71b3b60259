using System;

namespace VehicleDynamics
{
    /// <summary>
    /// A vehicle's doors; a door that cannot close reports its index and itself.
    /// </summary>
    public interface IDoorCollection : IDoors
    {
        event Action<int, Door> OnCloseFailed;
    }
}
