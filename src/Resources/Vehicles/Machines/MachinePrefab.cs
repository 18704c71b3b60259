using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.AGX;
using VehicleDynamics.Components;

/// <summary>
/// An AGX machine: its dynamics, its body mesh, its chassis as an AGX rigid body with a shape for
/// its contacts, its accelerometer, perception, network identity, rear-view and the driver's camera
/// pivot; each machine adds its own parts.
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
        var body = new GameObject("Body");
        body.transform.SetParent(gameObject.transform, false);
        body.AddComponent<VehicleMeshDescriptor>().mainSkinnedMesh = body.AddComponent<SkinnedMeshRenderer>();
        body.GetComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh { vertices = new[] { new Vector3(-1.2f, -1f, -2.5f), new Vector3(1.2f, 1f, 2.5f) } };
        body.GetComponent<SkinnedMeshRenderer>().sharedMesh.RecalculateBounds();
        body.AddComponent<BoxCollider>().size = new Vector3(2.4f, 2f, 5f);
        var chassis = new GameObject("Chassis");
        chassis.transform.SetParent(gameObject.transform, false);
        chassis.AddComponent<AGXUnity.Collide.Sphere>().Radius = 2.5f;
        gameObject.AddComponent<AlgoryxVehicleRigidbody>().Body = chassis.AddComponent<AGXUnity.RigidBody>();
        gameObject.AddComponent<AccelerometerAGX>();
        gameObject.AddComponent<VehicleInstance>();
        gameObject.AddComponent<Perception.VehiclePerceptionController>();
        gameObject.AddComponent<UnityEngine.Networking.NetworkIdentity>();
        var rearView = new GameObject("RearView");
        rearView.transform.SetParent(gameObject.transform, false);
        gameObject.AddComponent<InteriorDescriptor>().rearviews = new List<Transform> { rearView.transform };
        CarExternalCameras.AddPivot(gameObject, "Driver", TellaDor.Services.AWSCamera.PIVOT_TYPE.DRIVING, new Vector3(0f, 2.2f, 0f));
        AddParts(gameObject);
        return gameObject;
    }

    protected abstract void AddParts(GameObject machine);
}
