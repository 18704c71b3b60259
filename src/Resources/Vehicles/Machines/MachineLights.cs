using UnityEngine;

/// <summary>
/// The machines' lights: one lamp of each kind, as the car's.
/// </summary>
[ResourceAsset("Vehicles/ForkliftLights")]
[ResourceAsset("Vehicles/LoaderLights")]
[ResourceAsset("Vehicles/DumperLights")]
[ResourceAsset("Vehicles/BackhoeLoaderLights")]
[ResourceAsset("Vehicles/ExcavatorLights")]
public class MachineLights : IResourceBuilder
{
    public Object Build()
    {
        return new CarLights().Build();
    }
}
