/*
 * Serves each machine's external-camera asset path by building the car's external camera pivots.
 */
using UnityEngine;

/// <summary>
/// The machines' external camera pivots: the car's.
/// </summary>
[ResourceAsset("Vehicles/ForkliftExternalCameras")]
[ResourceAsset("Vehicles/LoaderExternalCameras")]
[ResourceAsset("Vehicles/DumperExternalCameras")]
[ResourceAsset("Vehicles/BackhoeLoaderExternalCameras")]
[ResourceAsset("Vehicles/ExcavatorExternalCameras")]
public class MachineExternalCameras : IResourceBuilder
{
    public Object Build()
    {
        // Delegates to a new car builder, so any change to the car's pivots also reaches these
        // machines.
        return new CarExternalCameras().Build();
    }
}
