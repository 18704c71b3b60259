using UnityEngine;
using VehicleDynamics;
using VehiclePhysics.Specialized;

/// <summary>
/// The excavator: an AGX machine with its bucket (and its kinematic AGX body) and the controls of
/// its arm and shovel, and its rabbit and turtle modes.
/// </summary>
[ResourceAsset("Vehicles/Excavator")]
public class Excavator : MachinePrefab
{
    public Excavator() : base("Excavator")
    {
    }

    protected override void AddParts(GameObject machine)
    {
        machine.AddComponent<SandContainer>().capacity = 1.5f;
        machine.AddComponent<RabbitTurtleController>();
        machine.AddComponent<ExcavatorControl>();
        AddFollowedPart(machine, "Bucket", new Vector3(0f, 0.5f, 6f));
    }
}
