namespace VehicleDynamics
{
    public interface IGearbox
    {
        int Gear();

        bool IsManual();

        GearboxAutomaticGear GetAutomaticMode();
    }
}
