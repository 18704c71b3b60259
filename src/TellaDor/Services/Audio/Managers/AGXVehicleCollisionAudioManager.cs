/*
 * Plays a collision sound on the main vehicle's model when its Algoryx rigidbody reports a
 * contact, with a two-second real-time lockout between sounds. The handler is hooked once the
 * vehicle is ready and removed in FinalizeManager.
 */
using System;
using System.Collections;
using System.Linq;
using agxCollide;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Components;

namespace TellaDor.Services.Audio.Managers {
    public class AGXVehicleCollisionAudioManager : VehicleCollisionAudioManagerBase {

        private AlgoryxVehicleRigidbody _vehicleRigidbody;
        private bool _canPlay;

        private void OnVehicleReady() {
            _vehicleRigidbody = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleRigidbody>() as AlgoryxVehicleRigidbody;
            _canPlay = true;
            _vehicleRigidbody.OnAlgoryxCollision += HandleOnVehicleCollision;
        }

        private void HandleOnVehicleCollision(GeometryContact geometryContact, Tags[] tags) {
            
            
            if (_canPlay) { 
                // Contacts in which either geometry is a sensor make no sound and don't start the
                // lockout.
                if (!geometryContact.getGeometryPair().first.isSensor() &&
                !geometryContact.getGeometryPair().second.isSensor()) {
                    globalAudioService.SetSwitch(DefaultCollisionMaterial().GroupName, DefaultCollisionMaterial().Name, vehicleService.MainVehicle.Model3D);
                    // Cone-tagged contacts use the cone sound and any other contact the general
                    // collision sound, after the default material switch is set on the model.
                    var eventId = tags.Contains(Tags.Cone) ? AudioConstants.Event.Collision_Cone : AudioConstants.Event.Collision;
                    collisionEvent = PlayEvent(eventId, vehicleService.MainVehicle.Model3D);
                    _canPlay = false;
                    StartCoroutine(DelayNextPlay());
                }
            }
        }

        private IEnumerator DelayNextPlay() {
            yield return new WaitForSecondsRealtime(2);
            _canPlay = true;
        }

        protected override void InitManager() {
            base.InitManager();
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }
        
        protected override void FinalizeManager() {
            base.FinalizeManager();
            _vehicleRigidbody.OnAlgoryxCollision -= HandleOnVehicleCollision;
            
        }
    }
}
