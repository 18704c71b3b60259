using UnityEngine;

namespace VehicleBuilder
{
    /// <summary>
    /// A motor vehicle's settings.
    /// </summary>
    public class SerializedSettings : ScriptableObject
    {
    }

    public class CameraVehicleData : ScriptableObject
    {
    }

    public class VehicleAllowedLanes : ScriptableObject
    {
    }

    public class CustomServicesDefinition : ScriptableObject
    {
    }
}
