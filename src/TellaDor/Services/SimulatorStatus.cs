namespace TellaDor.Services
{
    /// <summary>
    /// What a simulator is doing: in its menus, or running an exercise an instructor can join.
    /// </summary>
    public enum SimulatorStatus
    {
        Menu,
        Simulation
    }
}
