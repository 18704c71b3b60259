using System;

namespace Perception
{
    /// <summary>
    /// What the vehicle senses of the objects around it.
    /// </summary>
    public interface IVehiclePerceptionController
    {
        event Action OnConeCollision;

        bool IsRoofed { get; }

        event Action<bool> OnCeilingChanged;
    }
}
