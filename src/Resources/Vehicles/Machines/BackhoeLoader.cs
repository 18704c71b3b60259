using TellaDor;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics.Specialized;

/// <summary>
/// The backhoe loader: an AGX machine with its bucket (and its kinematic AGX body), its rabbit and
/// turtle modes, the controls of its arm, its stabilizers and the moving parts of its seat, loader, stabilizers and arm (each
/// a part of its own name under the machine).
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
        machine.AddComponent<RabbitTurtleController>();
        machine.AddComponent<ExcavatorControl>();
        machine.AddComponent<Stabilizers>();
        AddFollowedPart(machine, "Bucket", new Vector3(0f, 0.5f, 3.5f));
        var parts = machine.AddComponent<BackhoeLoaderDescriptor>();
        parts.RotatingSeat = Part(machine, "RotatingSeat");
        parts.LoaderBucketAxis = Part(machine, "LoaderBucketAxis");
        parts.LoaderBoomAxis = Part(machine, "LoaderBoomAxis");
        parts.LeftStabilizerAxis = Part(machine, "LeftStabilizerAxis");
        parts.RightStabilizerAxis = Part(machine, "RightStabilizerAxis");
        foreach (var (name, cylinder) in new[] { ("LoaderBoomCylinder", parts.LoaderBoomCylinder), ("LoaderBucketCylinder", parts.LoaderBucketCylinder),
            ("ExcavatorBucketCylinder", parts.ExcavatorBucketCylinder), ("ExcavatorStickCylinder", parts.ExcavatorStickCylinder), ("ExcavatorSwingCylinder", parts.ExcavatorSwingCylinder) })
        {
            cylinder.axis = Part(machine, name + "Axis");
            cylinder.link = Part(machine, name + "Link");
            cylinder.piston = Part(machine, name + "Piston");
        }
        foreach (var (name, bellcrank) in new[] { ("LoaderShovelBellcrank", parts.LoaderShovelBellcrank), ("LoaderBoomBellcrank", parts.LoaderBoomBellcrank), ("ExcavatorBellcrank", parts.ExcavatorBellcrank) })
        {
            bellcrank.axis = Part(machine, name + "Axis");
            bellcrank.bucketAxis = Part(machine, name + "BucketAxis");
            bellcrank.bucketLink = Part(machine, name + "BucketLink");
            bellcrank.front = Part(machine, name + "Front");
        }
    }

    private static Transform Part(GameObject machine, string name)
    {
        var part = new GameObject(name).transform;
        part.SetParent(machine.transform, false);
        return part;
    }
}
