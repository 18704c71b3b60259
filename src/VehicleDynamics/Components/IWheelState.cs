using VehiclePhysics;

namespace VehicleDynamics.Components
{
    public partial interface IWheelState
    {
        /// <summary>
        /// The ground under the wheel, or null when it touches none.
        /// </summary>
        GroundMaterial groundMaterial { get; }

        /// <summary>
        /// The wheel's spin, in rad/s.
        /// </summary>
        float angularVelocity { get; }
    }
}
