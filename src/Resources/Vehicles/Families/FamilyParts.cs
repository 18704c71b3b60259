using UnityEngine;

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
