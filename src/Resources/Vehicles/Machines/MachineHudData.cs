using UnityEngine;

/// <summary>
/// A machine's HUD data: the load panel its in-game screen adds, if it has one, and the
/// instructor's telemetry panel of it, the car's dashboard.
/// </summary>
public abstract class MachineHudData : IResourceBuilder
{
    private readonly string _loadPanel;

    protected MachineHudData(string loadPanel)
    {
        _loadPanel = loadPanel;
    }

    public virtual Object Build()
    {
        return CarHudData.Create(_loadPanel);
    }
}
