/*
 * Plays hydraulic movement sounds for the main vehicle's lifter on the vehicle model. For each of
 * tilt, lift, sideshift and shift, UpdateManager checks whether the axis is active and passes its
 * normalized speed command to CheckSignal, which picks the event by sign; an inactive axis stops
 * its sound. Each axis keeps its own playing id, and FinalizeManager stops all four.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers {
    public class LifterAudioManager : BaseAudioManager {
        private IVehicleService _vehicleService;
        private ILifter _lifter;
        PlayingAudioId _forkLiftAudioId;
        private PlayingAudioId _forkTiltAudioId;

        /// <summary>
        /// Event choices set on the component, one per movement direction; CheckSignal hands them
        /// to PlayEvent, which posts nothing for a null AudioID.
        /// </summary>
        [AudioIdAttribute(typeof(AudioConstants.Event))]
        public AudioID MovementUp;

        [AudioIdAttribute(typeof(AudioConstants.Event))]
        public AudioID MovementDown;
        
        [AudioIdAttribute(typeof(AudioConstants.Event))]
        public AudioID MovementLeft;
        
        [AudioIdAttribute(typeof(AudioConstants.Event))]
        public AudioID MovementRight;
        
        [AudioIdAttribute(typeof(AudioConstants.Event))]
        public AudioID MovementForwardShift;
        
        [AudioIdAttribute(typeof(AudioConstants.Event))]
        public AudioID MovementTiltUp;
        
        [AudioIdAttribute(typeof(AudioConstants.Event))]
        public AudioID MovementTiltDown;

        private PlayingAudioId _forkSideshiftAudioId;
        private PlayingAudioId _forkShiftAudioId;
        
        [Inject]
        public void Construct(IVehicleService vehicleService) {
            _vehicleService = vehicleService;
        }

        protected override void InitManager() {
            // Fetched once here, so the vehicle must already be set when the scene service calls
            // Init.
            _lifter = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ILifter>();
        }
        
        protected override void UpdateManager() {
            if (_lifter.IsTiltActive) {
                CheckSignal(ref _forkTiltAudioId, _lifter.NormalizedTiltSpeedCmd, MovementTiltUp, MovementTiltDown, _vehicleService.MainVehicle.Model3D);
            } else {
                StopEvent(ref _forkTiltAudioId);
            }
            if (_lifter.IsLiftActive) {
                CheckSignal(ref _forkLiftAudioId, _lifter.NormalizedLifterSpeedCmd, MovementUp, MovementDown, _vehicleService.MainVehicle.Model3D);
            } else {
                StopEvent(ref _forkLiftAudioId);
            }

            if (_lifter.IsSideActive) {
                // Positive sideshift commands play MovementRight, negative ones MovementLeft.
                CheckSignal(ref _forkSideshiftAudioId, _lifter.NormalizedSideSpeedCmd, MovementRight, MovementLeft, _vehicleService.MainVehicle.Model3D);
            } else {
                StopEvent(ref _forkSideshiftAudioId);
            }
            
            if (_lifter.IsShiftActive) {
                // Shift uses MovementForwardShift for both signs.
                CheckSignal(ref _forkShiftAudioId, _lifter.NormalizedShiftSpeedCmd, MovementForwardShift, MovementForwardShift, _vehicleService.MainVehicle.Model3D);
            } else {
                StopEvent(ref _forkShiftAudioId);
            }
            
        }

        protected override void FinalizeManager() {
            StopEvent(ref _forkLiftAudioId);
            StopEvent(ref _forkTiltAudioId);
            StopEvent(ref _forkSideshiftAudioId);
            StopEvent(ref _forkShiftAudioId);
            base.FinalizeManager();
        }
        
        private void CheckSignal(ref PlayingAudioId playingAudioId, float normalizedSignal, AudioID positiveEvent, AudioID negativeEvent, GameObject soundSource) {
            // A new event starts only while the slot is empty, so a change of sign keeps the
            // running event until the signal is exactly zero or the axis goes inactive. Example:
            // +0.4 starts the up sound, -0.2 next frame keeps it, 0 stops it and clears the slot.
            if (normalizedSignal > 0) {
                if (playingAudioId == null) {
                    playingAudioId = PlayEvent(positiveEvent, soundSource);
                }
            } else if (normalizedSignal < 0) {
                if (playingAudioId == null) {
                    playingAudioId = PlayEvent(negativeEvent, soundSource);
                }
            } else {
                StopEvent(ref playingAudioId);
            }
        }
    }
}
