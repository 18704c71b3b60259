/*
 * Tells whether the gear preselector currently has a gear preselected.
 */
namespace VehicleDynamics
{
    public interface IGearPreselector
    {
        bool IsPreselected { get; }
    }
}
