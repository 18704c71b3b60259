namespace VehicleDynamics
{
    /// <summary>
    /// A pedal, from 0 (released) to 1 (fully pressed).
    /// </summary>
    public interface IInchingPedal
    {
        float Pedal { get; }
    }
}
