/*
 * Plays dumper bucket and earth-drop sounds on the main vehicle's model. Setup waits for the
 * vehicle-ready callback, which caches the dumper controller, engine and sand container and
 * subscribes to cargo ratio changes. UpdateManager reads those cached fields every frame, so it
 * relies on that callback having run. On each frame it plays the earth-off event once 0.1 s have
 * passed since the last ratio change. It also runs a small state machine on _bucketIsPlaying for
 * the bucket motion sound.
 */
using UnityEngine;
using VehiclePhysics.Specialized;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    class DumperBucketAudioManager : BaseAudioManager
    {
        [Inject] private VehicleDynamics.IVehicleService _vehicleService = default;
        private DumperControl _controller;
        private VehicleDynamics.IEngine _engine;
        private SandContainer _sandContainer;
        /// <summary>
        /// Seconds after the last cargo ratio change before UpdateManager plays the earth-off
        /// event.
        /// </summary>
        private float _inactivityOffset = 0.1f;
        private float _lastVariationTime;
        private PlayingAudioId _currentBucketEvent;
        private bool _bucketIsPlaying = false;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            _controller = _vehicleService.MainVehicle.GetComponentInVehicle<DumperControl>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IEngine>();
            _sandContainer = _vehicleService.MainVehicle.GetComponentInVehicle<SandContainer>();
            _sandContainer.OnRatioVariation += OnRatioVariation;
        }

        private void OnRatioVariation(float previouscargo, float newcargo, CargoType cargotype)
        {
            // A falling ratio (previous greater than new) plays Drop_Earth_On and a rising one
            // plays Drop_Earth_Off. The time is stored for the inactivity check in UpdateManager.
            PlayEvent(previouscargo > newcargo ? AudioConstants.Event.Drop_Earth_On : AudioConstants.Event.Drop_Earth_Off, _vehicleService.MainVehicle.Model3D);
            _lastVariationTime = Time.timeSinceLevelLoad;
        }

        protected override void FinalizeManager()
        {
            _sandContainer.OnRatioVariation -= OnRatioVariation;
        }

        protected override void UpdateManager()
        {
            var vehicleModel = _vehicleService.MainVehicle.Model3D;

            if (Time.timeSinceLevelLoad - _lastVariationTime >= _inactivityOffset)
            {
                PlayEvent(AudioConstants.Event.Drop_Earth_Off, vehicleModel);
            }

            if (_engine.IsWorking())
            {
                if (_controller.input != 0)
                {
                    // Starts the sound only on the first frame of input: positive input picks the
                    // pull event and negative input the push event.
                    if (!_bucketIsPlaying)
                    {
                        if(ObjectUtil.IsNotNull(_currentBucketEvent))
                        {
                            StopEvent(_currentBucketEvent, true);
                        }
                        _currentBucketEvent = PlayEvent(_controller.input > 0 ? AudioConstants.Event.Arm_Pull_On : AudioConstants.Event.Arm_Push_On, vehicleModel);
                        _bucketIsPlaying = true;
                    }
                }
                else
                {
                    if (ObjectUtil.IsNotNull(_currentBucketEvent))
                    {
                        StopEvent(_currentBucketEvent, true);
                    }
                    _bucketIsPlaying = false;
                }
            }
            else if (_bucketIsPlaying)
            {
                // The engine stopped while the bucket was sounding, so the current event is
                // stopped through its reference and the stop event plays once.
                StopEvent(ref _currentBucketEvent, true);
                PlayEvent(AudioConstants.Event.SholveArm_Stop, vehicleModel);
                _bucketIsPlaying = false;
            }
        }
    }
}
