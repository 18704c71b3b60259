/*
 * Plays fork sounds for the main vehicle's lifter: a hit sound on fork collisions, at most one per
 * two seconds, and a sliding sound while the fork rests on the ground and the vehicle moves.
 * InitManager subscribes to vehicle readiness, and OnVehicleReady then fetches the lifter and
 * rigidbody and hooks three lifter events. The two ground events only set fields that
 * UpdateManager reads each frame.
 */
using System.Collections;
using System.Linq;
using agxCollide;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.Audio.Managers {
    public class AGXForkCollisionAudioManager : VehicleCollisionAudioManagerBase {
        
        private ILifterAGX _lifter;
        private bool _canPlay;
        private IVehicleRigidbody _vehicleRigidbody;
        private bool _forkIsTouchingGround;
        private GameObject _forkIsTouchingGroundGameObject;
        private PlayingAudioId _forkOnGroundAudio;
        private GameObject _source;
        
        private void OnVehicleReady() {
            _lifter = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ILifterAGX>();
            _vehicleRigidbody = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleRigidbody>();
            _source = vehicleService.MainVehicle.Model3D;
            _canPlay = true;
            _lifter.OnForkCollision += HandleOnForkCollision;
            _lifter.OnForkTouchingGround += HandleOnForkTouchingGround;
            _lifter.OnForkIsNotTouchingGround += HandleOnForkIsNotTouchingGround;
        }

        private void HandleOnForkIsNotTouchingGround() {
            _forkIsTouchingGround = false;
        }

        private void HandleOnForkTouchingGround(GameObject source) {
            _forkIsTouchingGround = true;
            _forkIsTouchingGroundGameObject = source;
        }

        private void HandleOnForkCollision(GameObject o, GeometryContact geometryContact, Tags[] tags) {
            if (_canPlay) {
                // Sets the default collision material switch on the vehicle model, then picks the
                // cone sound if the contact carries the Cone tag and the fork hit otherwise,
                // played at the object that was hit.
                globalAudioService.SetSwitch(DefaultCollisionMaterial().GroupName, DefaultCollisionMaterial().Name, vehicleService.MainVehicle.Model3D);
                var eventId = tags.Contains(Tags.Cone) ? AudioConstants.Event.Collision_Cone : AudioConstants.Event.Hit_Fork;
                collisionEvent = PlayEvent(eventId, o);
                // Blocks further hit sounds until DelayNextPlay re-enables them after two seconds
                // of real time, which Time.timeScale does not affect.
                _canPlay = false;
                StartCoroutine(DelayNextPlay());
            }
        }

        private IEnumerator DelayNextPlay() {
            yield return new WaitForSecondsRealtime(2f);
            _canPlay = true;
        }

        protected override void InitManager() {
            base.InitManager();
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void UpdateManager() {
            // Sliding needs both ground contact and a speed above 0.01 m/s; the event is posted
            // once and its id kept, so later frames don't post it again.
            if (_forkIsTouchingGround && _vehicleRigidbody.SpeedInMeterPerSecond() > 0.01f) {
                if (_forkOnGroundAudio == null) {
                    _forkOnGroundAudio = PlayEvent(AudioConstants.Event.Fork_Slide_On, _forkIsTouchingGroundGameObject);
                }
            } else {
                // The ref overload clears the id, so sliding can start again the next time both
                // conditions hold.
                StopEvent(ref _forkOnGroundAudio);
            }
        }
        
        protected override void FinalizeManager() {
            base.FinalizeManager();
            _lifter.OnForkCollision -= HandleOnForkCollision;
            _lifter.OnForkTouchingGround -= HandleOnForkTouchingGround;
            _lifter.OnForkIsNotTouchingGround -= HandleOnForkIsNotTouchingGround;
        }
    }
}
