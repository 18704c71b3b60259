using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.AGX;
using VehicleDynamics.Components;

/// <summary>
/// An AGX machine: its dynamics, its body mesh, its chassis as an AGX rigid body with a shape for
/// its contacts, its accelerometer, perception, network identity, rear-view and the driver's camera
/// pivot, its levers following the input; each machine adds its own parts, and the network
/// behaviours that fit them.
/// </summary>
public abstract class MachinePrefab : IResourceBuilder
{
    private readonly string _name;

    protected MachinePrefab(string name)
    {
        _name = name;
    }

    public Object Build()
    {
        var gameObject = new GameObject(_name);
        gameObject.AddComponent<AGXMachine>();
        Car.AddBody(gameObject, new Vector3(2.4f, 2f, 5f));
        var chassis = new GameObject("Chassis");
        chassis.transform.SetParent(gameObject.transform, false);
        chassis.AddComponent<AGXUnity.Collide.Sphere>().Radius = 2.5f;
        gameObject.AddComponent<AlgoryxVehicleRigidbody>().Body = chassis.AddComponent<AGXUnity.RigidBody>();
        gameObject.AddComponent<AccelerometerAGX>();
        CarExternalCameras.AddPivot(gameObject, "Driver", TellaDor.Services.AWSCamera.PIVOT_TYPE.DRIVING, new Vector3(0f, 2.2f, 0f));
        AddParts(gameObject);
        gameObject.AddComponent<MachineLevers>();
        NetAuthorityBehaviour.AddBehaviours(gameObject);
        return gameObject;
    }

    protected abstract void AddParts(GameObject machine);
}
