namespace VehicleDynamics
{
    public interface IBulldozer
    {
        /// <summary>
        /// The shuttle gear: negative in reverse, 0 in neutral.
        /// </summary>
        int Gear { get; }
    }
}
