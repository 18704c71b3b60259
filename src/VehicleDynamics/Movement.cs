namespace VehicleDynamics
{
    /// <summary>
    /// Where the forks move: down, up, left, right, or tilting.
    /// </summary>
    public enum Movement
    {
        DOWN,
        UP,
        L,
        R,
        PITCH_DOWN,
        PITCH_UP
    }
}
