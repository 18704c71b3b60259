/// <summary>
/// The cockpit state the dashboard panels read before drawing: whether the cockpit is blind, and
/// how many blind cockpits there are.
/// </summary>
public static class SimulationHandler
{
    public static bool isCockpitBlind;
    public static int cockpitBlindCounter;
}
