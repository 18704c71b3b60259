using System.Collections.Generic;
using System.Linq;
using TellaDor.HUD;
using TellaDor.Services.AWSCamera;
using TellaDor.Services.Infraction;
using TellaDor.Services.Statistics;
using UnityEngine;
using VehicleDynamics;

/// <summary>
/// The car: its dynamics, its body (synced on the network), its body mesh, its perception and the
/// braking of emergency areas, its network identity, the driver's camera pivot (with the instructor's wider view from it), the
/// part the instructor's cameras look at, its rear-view mirror and the horn pad that moves
/// while the horn is pressed.
/// </summary>
[ResourceAsset("Vehicles/Car")]
public class Car : IResourceBuilder
{
    public Object Build()
    {
        return Create("Car", new Vector3(1.8f, 1.5f, 4.2f), new Vector3(-0.35f, 1.2f, 0.1f));
    }

    /// <summary>
    /// A user vehicle built like the car, with a body of the given size and the driver's seat
    /// at the given place.
    /// </summary>
    public static GameObject Create(string name, Vector3 size, Vector3 driverSeat)
    {
        var gameObject = new GameObject(name);
        gameObject.AddComponent<Vehicle>();
        gameObject.AddComponent<Rigidbody>().mass = 1500f;
        gameObject.AddComponent<UnityEngine.Networking.VehicleRigidbodySync>();
        gameObject.AddComponent<EngineCooling>();
        AddBody(gameObject, size);
        gameObject.AddComponent<BrakingAreaForce>();
        var hornPad = new GameObject("HornPad").AddComponent<TellaDor.Services.VR.VehicleMovableAxisButton>();
        hornPad.transform.SetParent(gameObject.transform, false);
        hornPad.signal = 33;
        hornPad.pressedPosition = 10f;
        hornPad.buttonAxis = Axis.X;
        hornPad.transformToMove = hornPad.transform;
        var driver = CarExternalCameras.AddPivot(gameObject, "Driver", PIVOT_TYPE.DRIVING, driverSeat);
        var instructorSetting = ScriptableObject.CreateInstance<LogicCameraSetting>();
        instructorSetting.name = "PIDriverCameraSetting";
        instructorSetting.CameraType = LOGIC_CAMERAS.PI;
        instructorSetting.fieldOfView = 75f;
        driver.gameObject.AddComponent<OverridePivotInPI>().Pivots.Add(new OverridePivotInPIType(PIVOT_TYPE.DRIVING)
        {
            OverrideCameraBehaviour = CAMERA_BEHAVIOUR.SIM_DRIVER_DETACHED,
            OverridePICameraSetting = instructorSetting
        });
        var instructorPivot = new GameObject("PICameraPivot").AddComponent<PICameraPivotDescritor>();
        instructorPivot.transform.SetParent(gameObject.transform, false);
        new GameObject("PICameraTarget").transform.SetParent(instructorPivot.transform, false);
        return gameObject;
    }

    /// <summary>
    /// A vehicle's body of that size (its mesh and collider), its instance, perception, network
    /// identity and rear-view.
    /// </summary>
    public static void AddBody(GameObject vehicle, Vector3 size)
    {
        var body = new GameObject("Body");
        body.transform.SetParent(vehicle.transform, false);
        body.AddComponent<VehicleMeshDescriptor>().mainSkinnedMesh = body.AddComponent<SkinnedMeshRenderer>();
        body.GetComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh { vertices = new[] { size * -0.5f, size * 0.5f } };
        body.GetComponent<SkinnedMeshRenderer>().sharedMesh.RecalculateBounds();
        vehicle.AddComponent<BoxCollider>().size = size;
        vehicle.AddComponent<VehicleInstance>();
        vehicle.AddComponent<Perception.VehiclePerceptionController>();
        vehicle.AddComponent<UnityEngine.Networking.NetworkIdentity>();
        var rearView = new GameObject("RearView");
        rearView.transform.SetParent(vehicle.transform, false);
        vehicle.AddComponent<InteriorDescriptor>().rearviews = new List<Transform> { rearView.transform };
    }
}

/// <summary>
/// The car's statistics: the gear shifts and the time in each gear.
/// </summary>
[ResourceAsset("Vehicles/CarStatisticsFilter")]
public class CarStatisticsFilter : IResourceBuilder
{
    public Object Build()
    {
        return Create(5);
    }

    /// <summary>
    /// The gear shifts, the wrong ones and the time in reverse and in each gear up to maxGear (8 at most).
    /// </summary>
    public static Object Create(int maxGear)
    {
        var gearTimes = new[]
        {
            StatisticId.GearBack1Time, StatisticId.Gear0Time, StatisticId.Gear1Time, StatisticId.Gear2Time, StatisticId.Gear3Time,
            StatisticId.Gear4Time, StatisticId.Gear5Time, StatisticId.Gear6Time, StatisticId.Gear7Time, StatisticId.Gear8Time
        };
        return ProductStatisticsFilter.Create(new[] { StatisticId.GearNumberOfChanges, StatisticId.WrongGearShifts }.Concat(gearTimes.Take(maxGear + 2)).ToArray());
    }
}

/// <summary>
/// The infractions the car is checked for, among them its collisions and braking hard where the
/// road holds less: aquaplaning (rain with the AQUAPLANING modifier) and an icy track.
/// </summary>
[ResourceAsset("Vehicles/CarInfractionFilter")]
public class CarInfractionFilter : IResourceBuilder
{
    public Object Build()
    {
        var filter = ScriptableObject.CreateInstance<InfractionFilter>();
        filter.ApplicableInfractions = new List<InfractionId>
        {
            InfractionId.WrongGearShift, InfractionId.AggressiveDriving, InfractionId.DirectionChangeOnSlope, InfractionId.Collision,
            InfractionId.BrakeOnAquaplaning, InfractionId.BrakeOnIcyTrack
        };
        return filter;
    }
}

[ResourceAsset("Vehicles/CarHudData")]
public class CarHudData : IResourceBuilder
{
    public Object Build()
    {
        return Create("CarDashboard");
    }

    /// <summary>
    /// The HUD data of a vehicle whose dashboard is the named panel on the in-game screen, with no
    /// fork mini camera (its monitor -1).
    /// </summary>
    public static HUDVehicleData Create(string dashboard)
    {
        var hudData = ScriptableObject.CreateInstance<HUDVehicleData>();
        hudData.ForkMiniCameraMonitorIndex = -1;
        hudData.AdditionalIGPanel = Resources.Load<GameObject>(dashboard);
        hudData.instructorEventsPanel = Resources.Load<GameObject>("InstructorEventsPanel");
        hudData.telemetryPanel = Resources.Load<GameObject>("CarDashboard");
        return hudData;
    }
}

/// <summary>
/// The car's sounds: its audio managers.
/// </summary>
[ResourceAsset("Vehicles/CarSounds")]
public class CarSounds : IResourceBuilder
{
    public Object Build()
    {
        var sounds = ScriptableObject.CreateInstance<VehicleSounds>();
        sounds.AudioManagers = new[] { Resources.Load<GameObject>("Audio/CarAudioManagers") };
        return sounds;
    }
}

/// <summary>
/// The car's lights: one lamp of each kind it has.
/// </summary>
[ResourceAsset("Vehicles/CarLights")]
[ResourceAsset("Vehicles/BusLights")]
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

    public static Light[] Lamps(GameObject parent, string name)
    {
        var lamp = new GameObject(name);
        lamp.transform.SetParent(parent.transform, false);
        return new[] { lamp.AddComponent<Light>() };
    }
}
