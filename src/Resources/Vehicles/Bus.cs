using TellaDor.Services.AWSCamera;
using UnityEngine;

/// <summary>
/// The bus: the car's body and dynamics with a pivot over the passengers, which the passenger
/// camera shows.
/// </summary>
[ResourceAsset("Vehicles/Bus")]
public class Bus : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = (GameObject)new Car().Build();
        gameObject.name = "Bus";
        CarExternalCameras.AddPivot(gameObject, "Passengers", PIVOT_TYPE.CINEMATIC, new Vector3(0f, 2f, -1f));
        return gameObject;
    }
}
