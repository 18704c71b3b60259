/*
 * The kinds of breakdown a vehicle can suffer, each given as the Id of a Breakdown.
 */
namespace VehicleDynamics.Breakdown
{
    public enum Id
    {
        EngineFailure,
        Overheating,
        NoFuel,
        DoorBroken,
        LightsFailure,
        WheelMisalignment,
        Puncture,
        SuspensionFailure,
        ClutchBroken,
        BrakeFailure,
        SteeringBroken
    }
}
