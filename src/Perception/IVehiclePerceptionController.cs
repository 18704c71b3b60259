using System;

namespace Perception
{
    /// <summary>
    /// What the vehicle senses of the objects around it.
    /// </summary>
    public partial interface IVehiclePerceptionController
    {
        event Action OnConeCollision;

        bool IsRoofed { get; }
    }
}
