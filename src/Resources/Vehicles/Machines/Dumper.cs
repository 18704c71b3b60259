using UnityEngine;
using VehicleDynamics;
using VehiclePhysics.Specialized;

/// <summary>
/// The dumper: an AGX machine with its box and the lever that tips it, and its rabbit and turtle modes.
/// </summary>
[ResourceAsset("Vehicles/Dumper")]
public class Dumper : MachinePrefab
{
    public Dumper() : base("Dumper")
    {
    }

    protected override void AddParts(GameObject machine)
    {
        machine.AddComponent<SandContainer>().capacity = 20f;
        machine.AddComponent<RabbitTurtleController>();
        machine.AddComponent<DumperControl>();
    }
}
