/*
 * Plays a looping fork-movement sound while the forklift component reports movement, and stops it
 * when movement ends. The component is read from the main vehicle in InitManager, so the vehicle
 * must already be set up by then. At the same time, a lookup table from each Movement value to its
 * audio event is filled. UpdateManager polls the fork every frame, and FinalizeManager stops any
 * sound still playing and releases the table.
 */
using System.Collections.Generic;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers {
    public class ForkAudioManager : BaseAudioManager {
        [Inject]
        private IVehicleService vehicleService;

        [Inject]
        private IContextService context;

        private IFork forklift;
        private Dictionary<Movement, AudioID> movementToAudio = new Dictionary<Movement, AudioID>();

        private PlayingAudioId forkAudio;


        protected override void InitManager() {
            forklift = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IFork>();
            InitDictionary();
        }

        /// <summary>
        /// The table must hold every Movement that GetMovement can return. A value with no entry
        /// makes the dictionary indexer throw KeyNotFoundException in UpdateManager.
        /// </summary>
        private void InitDictionary() {
            movementToAudio.Add(Movement.DOWN, AudioConstants.Event.Fork_Movement_DOWN);
            movementToAudio.Add(Movement.UP, AudioConstants.Event.Fork_Movement_UP);
            movementToAudio.Add(Movement.L, AudioConstants.Event.Fork_Movement_L);
            movementToAudio.Add(Movement.R, AudioConstants.Event.Fork_Movement_R);
            movementToAudio.Add(Movement.PITCH_DOWN, AudioConstants.Event.Fork_Movement_Pitch_UP);
            movementToAudio.Add(Movement.PITCH_UP, AudioConstants.Event.Fork_Movement_Pitch_DOWN);
        }

        protected override void UpdateManager() {
            if (forklift.IsMoving()) {
                // The event is picked from the movement at the moment the sound starts. If the
                // direction changes while the fork keeps moving, the first event goes on playing
                // until the fork stops and the handle is cleared.
                if (forkAudio.IsNull()) {
                    forkAudio = PlayEvent(movementToAudio[forklift.GetMovement()], vehicleService.MainVehicle.Model3D);
                }
            }
            else {
                StopEvent(ref forkAudio);
            }
        }

        protected override void FinalizeManager() {
            StopEvent(ref forkAudio);
            movementToAudio.Clear();
            movementToAudio = null;
        }
    }
}
