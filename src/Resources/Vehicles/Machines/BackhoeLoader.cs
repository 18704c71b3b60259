using UnityEngine;
using VehicleDynamics;
using VehiclePhysics.Specialized;

/// <summary>
/// The backhoe loader: an AGX machine with its bucket (and its kinematic AGX body), the controls
/// of its arm and its stabilizers.
/// </summary>
[ResourceAsset("Vehicles/BackhoeLoader")]
public class BackhoeLoader : MachinePrefab
{
    public BackhoeLoader() : base("BackhoeLoader")
    {
    }

    protected override void AddParts(GameObject machine)
    {
        machine.AddComponent<SandContainer>().capacity = 1f;
        machine.AddComponent<ExcavatorControl>();
        machine.AddComponent<Stabilizers>();
        AddFollowedPart(machine, "Bucket", new Vector3(0f, 0.5f, 3.5f));
    }
}
