/// <summary>
/// The simulation's cockpit state: whether the cockpit is blind (its dashboard drawn by the
/// screen's panels), and how many blind cockpits are open.
/// </summary>
public static class SimulationHandler
{
    public static bool isCockpitBlind;
    public static int cockpitBlindCounter;
}
