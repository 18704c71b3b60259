namespace VehicleDynamics
{
    public interface IDumper
    {
        /// <summary>
        /// The tipper's raise, from 0 (down) to 1 (fully raised).
        /// </summary>
        float DumpPosition { get; }
    }
}
