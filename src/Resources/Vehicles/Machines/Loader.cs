using UnityEngine;
using VehicleDynamics;
using VehiclePhysics.Specialized;

/// <summary>
/// The wheel loader: an AGX machine with its bucket and the bucket's kinematic AGX body, and its
/// rabbit and turtle modes.
/// </summary>
[ResourceAsset("Vehicles/Loader")]
public class Loader : MachinePrefab
{
    public Loader() : base("Loader")
    {
    }

    protected override void AddParts(GameObject machine)
    {
        machine.AddComponent<SandContainer>().capacity = 3f;
        machine.AddComponent<RabbitTurtleController>();
        AddFollowedPart(machine, "Bucket", new Vector3(0f, 0.5f, 3.5f));
    }
}
