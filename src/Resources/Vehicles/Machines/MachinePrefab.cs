using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.AGX;
using VehicleDynamics.Components;

/// <summary>
/// An AGX machine: its dynamics, its body mesh, its chassis as an AGX rigid body with a shape for
/// its contacts and its centre of mass low and behind the middle, its accelerometer, perception,
/// network identity, rear-view and the driver's camera pivot, its levers following the input; each
/// machine adds its own parts, and the network behaviours that fit them.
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
        var centreOfMass = new GameObject("CenterOfMass");
        centreOfMass.transform.SetParent(chassis.transform, false);
        centreOfMass.transform.localPosition = new Vector3(0f, 0.6f, -0.4f);
        chassis.AddComponent<CenterOfMassAGX>().comPosition = centreOfMass;
        gameObject.AddComponent<AccelerometerAGX>();
        CarExternalCameras.AddPivot(gameObject, "Driver", TellaDor.Services.AWSCamera.PIVOT_TYPE.DRIVING, new Vector3(0f, 2.2f, 0f));
        AddParts(gameObject);
        gameObject.AddComponent<MachineLevers>();
        NetAuthorityBehaviour.AddBehaviours(gameObject);
        return gameObject;
    }

    protected abstract void AddParts(GameObject machine);

    /// <summary>
    /// A part the machine moves (its forks, its bucket) at its place, with the kinematic AGX body
    /// that follows it for its contacts.
    /// </summary>
    protected static void AddFollowedPart(GameObject machine, string name, Vector3 position)
    {
        var part = new GameObject(name).transform;
        part.SetParent(machine.transform, false);
        part.localPosition = position;
        var body = new GameObject(name + "Body");
        body.transform.SetParent(machine.transform, false);
        body.transform.localPosition = position;
        body.AddComponent<AGXUnity.Collide.Sphere>().Radius = 0.5f;
        body.AddComponent<AGXUnity.RigidBody>();
        body.AddComponent<KinematicRBFollowAGX>().Target = part;
    }
}
