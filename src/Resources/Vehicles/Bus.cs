using TellaDor.Services.AWSCamera;
using TellaDor.Services.Audio.Managers;
using UnityEngine;
using VehicleDynamics;

/// <summary>
/// The bus: the car's body and dynamics with its doors, its passengers (half its places taken)
/// and a pivot over them, which the passenger camera shows.
/// </summary>
[ResourceAsset("Vehicles/Bus")]
public class Bus : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = (GameObject)new Car().Build();
        gameObject.name = "Bus";
        gameObject.AddComponent<BusDoors>();
        gameObject.AddComponent<BusPassengers>().passengers = 20;
        CarExternalCameras.AddPivot(gameObject, "Passengers", PIVOT_TYPE.CINEMATIC, new Vector3(0f, 2f, -1f));
        return gameObject;
    }
}

/// <summary>
/// The bus's sounds: the car's, its passengers and interior, and its doors and stop bell.
/// </summary>
[ResourceAsset("Vehicles/BusSounds")]
public class BusSounds : FamilySounds
{
    public BusSounds() : base(typeof(BusAudioManager), typeof(OpenBusDoorAudioManager))
    {
    }
}
