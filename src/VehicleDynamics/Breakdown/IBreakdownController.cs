/*
 * Reports each breakdown when it happens and again when it is repaired.
 */
using System;

namespace VehicleDynamics.Breakdown
{
    public interface IBreakdownController
    {
        event Action<Breakdown> OnBrokendown;

        event Action<Breakdown> OnRepaired;
    }
}
