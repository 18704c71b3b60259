using UnityEngine;

namespace TellaDor.Vehicles
{
    /// <summary>
    /// A behaviour on the user's vehicle that works one of its controls.
    /// </summary>
    public abstract class BaseUserVehicleBehaviour : MonoBehaviour
    {
    }
}
