using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    /// <summary>
    /// Base of the managers that voice the main vehicle's collisions, on the switch of the
    /// material it hits.
    /// </summary>
    public class VehicleCollisionAudioManagerBase : BaseAudioManager
    {
        [Inject] protected IVehicleService vehicleService;

        public CollisionMaterial defaultCollisionMaterial = CollisionMaterial.Metal;

        protected PlayingAudioId collisionEvent;

        protected AudioGroupID DefaultCollisionMaterial()
        {
            return new AudioGroupID(defaultCollisionMaterial.ToString(), "Collision_Material");
        }
    }
}
