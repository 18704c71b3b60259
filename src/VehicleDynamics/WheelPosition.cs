namespace VehicleDynamics
{
    /// <summary>
    /// A wheel's side on its axle: the default (left) or the right one.
    /// </summary>
    public enum WheelPosition
    {
        Default,
        Right
    }
}
