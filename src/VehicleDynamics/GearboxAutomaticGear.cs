/*
 * The selector positions of an automatic gearbox, as GetAutomaticMode reports them.
 */
namespace VehicleDynamics
{
    public enum GearboxAutomaticGear
    {
        P,
        R,
        N,
        D
    }
}
