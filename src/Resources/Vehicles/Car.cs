using System.Collections.Generic;
using TellaDor.HUD;
using TellaDor.Services.Infraction;
using TellaDor.Services.Statistics;
using UnityEngine;
using VehicleDynamics;

/// <summary>
/// The car: its dynamics, its body mesh, the time in each gear and the infractions it is checked
/// for.
/// </summary>
[ResourceAsset("Vehicles/Car")]
public class Car : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = new GameObject("Car");
        gameObject.AddComponent<Vehicle>();
        var body = new GameObject("Body");
        body.transform.SetParent(gameObject.transform, false);
        body.AddComponent<VehicleMeshDescriptor>().mainSkinnedMesh = body.AddComponent<SkinnedMeshRenderer>();
        var vehicle = gameObject.AddComponent<VehicleInstance>();
        vehicle.statisticsFilter = ProductStatisticsFilter.Create(StatisticId.GearNumberOfChanges, StatisticId.WrongGearShifts,
            StatisticId.GearBack1Time, StatisticId.Gear0Time, StatisticId.Gear1Time, StatisticId.Gear2Time, StatisticId.Gear3Time,
            StatisticId.Gear4Time, StatisticId.Gear5Time);
        vehicle.infractionFilter = ScriptableObject.CreateInstance<InfractionFilter>();
        vehicle.infractionFilter.ApplicableInfractions = new List<InfractionId>
        {
            InfractionId.WrongGearShift, InfractionId.AggressiveDriving, InfractionId.DirectionChangeOnSlope
        };
        vehicle.hudData = ScriptableObject.CreateInstance<HUDVehicleData>();
        gameObject.AddComponent<Perception.VehiclePerceptionController>();
        vehicle.vehicleSounds = ScriptableObject.CreateInstance<VehicleSounds>();
        vehicle.vehicleSounds.AudioManagers = new[] { Resources.Load<GameObject>("Audio/CarAudioManagers") };
        gameObject.AddComponent<UnityEngine.Networking.NetworkIdentity>();
        CarExternalCameras.AddPivot(gameObject, "Driver", TellaDor.Services.AWSCamera.PIVOT_TYPE.DRIVING, new Vector3(-0.35f, 1.2f, 0.1f));
        return gameObject;
    }
}

/// <summary>
/// The car's lights: one lamp of each kind it has.
/// </summary>
[ResourceAsset("Vehicles/CarLights")]
public class CarLights : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = new GameObject("CarLights");
        var lights = gameObject.AddComponent<VehicleLightsDescriptor>();
        lights.positionLights = Lamps(gameObject, "Position");
        lights.beamLights = Lamps(gameObject, "Beam");
        lights.fullBeamLights = Lamps(gameObject, "FullBeam");
        lights.frontFogLights = Lamps(gameObject, "FrontFog");
        lights.rearFogLights = Lamps(gameObject, "RearFog");
        lights.leftBlinkerLights = Lamps(gameObject, "LeftBlinker");
        lights.rightBlinkerLights = Lamps(gameObject, "RightBlinker");
        lights.brakeLights = Lamps(gameObject, "Brake");
        lights.rearGearLights = Lamps(gameObject, "RearGear");
        lights.rearEmergencyLights = new Light[0];
        lights.rotatingLights = new Light[0];
        lights.frontWorkLights = new Light[0];
        lights.backWorkLights = new Light[0];
        return gameObject;
    }

    private static Light[] Lamps(GameObject parent, string name)
    {
        var lamp = new GameObject(name);
        lamp.transform.SetParent(parent.transform, false);
        return new[] { lamp.AddComponent<Light>() };
    }
}
