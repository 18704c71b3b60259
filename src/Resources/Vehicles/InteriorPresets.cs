using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;

/// <summary>
/// The car's interior layouts of the common user-vehicle bundle: the rear-view mirror in the
/// driving view, and folded out of the way in the external view.
/// </summary>
[ResourceAsset("vehicles/uservehicles/uservehicles_common/CarInteriorDriving")]
public class CarInteriorDriving : IResourceBuilder
{
    public Object Build()
    {
        return Create(TCameraState.DRIVING, new Vector3(0f, 1.45f, 0.6f), Vector3.zero);
    }

    public static VehicleInteriorPreset Create(TCameraState cameraState, Vector3 position, Vector3 rotation)
    {
        var preset = ScriptableObject.CreateInstance<VehicleInteriorPreset>();
        preset.cameraState = cameraState;
        preset.itemsStatus = new List<VehicleInteriorPreset.InteriorData>
        {
            new VehicleInteriorPreset.InteriorData { item = "RearView", localPosition = position, localRotation = rotation }
        };
        return preset;
    }
}

[ResourceAsset("vehicles/uservehicles/uservehicles_common/CarInteriorExternal")]
public class CarInteriorExternal : IResourceBuilder
{
    public Object Build()
    {
        return CarInteriorDriving.Create(TCameraState.EXTERNAL, new Vector3(0f, 1.45f, 0.6f), new Vector3(0f, 0f, 90f));
    }
}
