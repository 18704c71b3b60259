using UnityEngine;

/// <summary>
/// The tracked devices shown while debugging the VR base stations: a blank placeholder.
/// </summary>
[ResourceAsset("TrackedDevices")]
public class TrackedDevices : IResourceBuilder
{
    public Object Build()
    {
        return new GameObject("TrackedDevices");
    }
}
