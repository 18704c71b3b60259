using UnityEngine;
using VehicleDynamics;
using VehiclePhysics.Specialized;

/// <summary>
/// The forklift: an AGX machine with its lifter, the watch of the load on its forks and their
/// kinematic AGX body, its turtle mode switch and its inching and dead-man pedals.
/// </summary>
[ResourceAsset("Vehicles/Forklift")]
public class Forklift : MachinePrefab
{
    public Forklift() : base("Forklift")
    {
    }

    protected override void AddParts(GameObject machine)
    {
        machine.AddComponent<AGXLifter>();
        machine.AddComponent<ForkPalletController>();
        machine.AddComponent<RabbitTurtleControl>();
        machine.AddComponent<InchingPedal>();
        machine.AddComponent<DeadManPedal>();
        AddFollowedPart(machine, "Forks", new Vector3(0f, 0.1f, 1.8f));
    }
}
