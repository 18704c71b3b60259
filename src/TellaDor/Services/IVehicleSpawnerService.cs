using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Places the user vehicle.
    /// </summary>
    public interface IVehicleSpawnerService
    {
        void RequestSpawnAt(Vector3 position, Quaternion rotation);
    }
}
