namespace VehicleDynamics
{
    public interface IGearbox
    {
        int Gear();

        bool IsManual();

        GearboxAutomaticGear GetAutomaticMode();

        /// <summary>
        /// A gear change is under way.
        /// </summary>
        bool IsShifting();

        /// <summary>
        /// The automatic gearbox is held in a gear by the driver for a while.
        /// </summary>
        bool IsTemporalMode { get; }
    }
}
