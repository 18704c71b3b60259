using System;
using UnityEngine;
using VehicleDynamics;
using Object = UnityEngine.Object;

/// <summary>
/// A user vehicle of another family, built like the car with its own body, driver's seat and
/// engine.
/// </summary>
public static class FamilyVehicle
{
    public static GameObject Create(string name, Vector3 size, Vector3 driverSeat, float mass, int maxGear, float maxAcceleration, float speedPerGear, float idleRpm, float maxRpm, float fuel)
    {
        var gameObject = Car.Create(name, size, driverSeat);
        gameObject.GetComponent<Rigidbody>().mass = mass;
        var vehicle = gameObject.GetComponent<Vehicle>();
        vehicle.mass = mass;
        vehicle.maxGear = maxGear;
        vehicle.maxAcceleration = maxAcceleration;
        vehicle.speedPerGear = speedPerGear;
        vehicle.idleRpm = idleRpm;
        vehicle.maxRpm = maxRpm;
        vehicle.fuel = vehicle.fuelCapacity = fuel;
        return gameObject;
    }
}

/// <summary>
/// The parts the other vehicle families share with the car: its lamps and its external camera
/// pivots.
/// </summary>
[ResourceAsset("Vehicles/TruckLights")]
[ResourceAsset("Vehicles/BikeLights")]
[ResourceAsset("Vehicles/MiningTruckLights")]
[ResourceAsset("Vehicles/PickupLights")]
[ResourceAsset("Vehicles/LiftLights")]
public class FamilyLights : CarLights
{
}

[ResourceAsset("Vehicles/TruckExternalCameras")]
[ResourceAsset("Vehicles/BikeExternalCameras")]
[ResourceAsset("Vehicles/MiningTruckExternalCameras")]
[ResourceAsset("Vehicles/PickupExternalCameras")]
[ResourceAsset("Vehicles/BulldozerExternalCameras")]
[ResourceAsset("Vehicles/LiftExternalCameras")]
public class FamilyExternalCameras : CarExternalCameras
{
}

/// <summary>
/// The sounds of a vehicle of another family: the car's audio managers and its own.
/// </summary>
public abstract class FamilySounds : MachineSounds
{
    protected FamilySounds(params Type[] managers) : base(managers)
    {
    }

    public override Object Build()
    {
        var sounds = (VehicleSounds)base.Build();
        sounds.AudioManagers = new[] { Resources.Load<GameObject>("Audio/CarAudioManagers"), sounds.AudioManagers[0] };
        return sounds;
    }
}
