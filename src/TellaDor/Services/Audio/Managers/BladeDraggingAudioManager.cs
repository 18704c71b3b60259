/*
 * Plays snowplough sounds on the vehicle model: an On event when a blade starts dragging while the
 * vehicle moves, and an Off event when that combination ends. Blade triggers report dragging
 * through OnBladeDraggingActivated, which keeps a count, and UpdateManager combines that count
 * with a hysteresis on vehicle speed.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers {
	public class BladeDraggingAudioManager : BaseAudioManager {
		[Inject]
		private IVehicleService vehicleService;

		private IVehicleRigidbody vehicle;

		private float startingThresholdSpeed = 1f;
		private float stoppingThresholdSpeed = 0.1f;
		private bool draggingAndWalking;
		private bool isWalking;
		private PlayingAudioId playingAudioIdOn = null;
		private PlayingAudioId playingAudioIdOff = null;

		private BladeDraggingTrigger[] bladeDraggingTriggers = new BladeDraggingTrigger[0];
		/// <summary>
		/// Number of triggers currently reporting dragging; never goes below zero.
		/// </summary>
		private int bladesDragging;

		protected override void InitManager() {
			vehicleService.SubscribeVehicleReady(OnVehicleReady);
		}

		private void OnVehicleReady() {
			// Unhooks the triggers of any earlier vehicle and resets the count, so a reloaded
			// vehicle doesn't add handlers twice or keep a stale count.
			for (int i = 0; i < bladeDraggingTriggers.Length; i++) {
				bladeDraggingTriggers[i].onDragging -= OnBladeDraggingActivated;
			}
			bladesDragging = 0;
			bladeDraggingTriggers = vehicleService.MainVehicle.GetComponentsInVehicle<BladeDraggingTrigger>();
			vehicle = vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
			for (int i = 0; i < bladeDraggingTriggers.Length; i++) {
				BladeDraggingTrigger bladeDraggingTrigger = bladeDraggingTriggers[i];
				bladeDraggingTrigger.onDragging += OnBladeDraggingActivated;
				// If the vehicle is recharged with the snowplow dragged we need to trigger the event manually
				if (bladeDraggingTrigger.IsDragging()) {
					OnBladeDraggingActivated(true);
				}
			}
		}

		protected override void UpdateManager() {
			float speed = 0f;
			if (vehicle != null) {
				speed = Mathf.Abs(vehicle.SpeedInKilometersPerHour());
			}
			// Hysteresis: from standstill, moving needs more than 1 km/h, and once moving it holds
			// until speed falls to 0.1 or lower. Example: 0.5 stays still, 1.5 starts moving, 0.5
			// keeps moving, 0.05 stops.
			isWalking = (!isWalking && speed > startingThresholdSpeed) || (isWalking && speed > stoppingThresholdSpeed);
			bool draggingAndWalking = bladesDragging > 0 && isWalking;
			// Sounds play only when the combined state changes, not every frame.
			if (this.draggingAndWalking == draggingAndWalking) {
				return;
			}
			this.draggingAndWalking = draggingAndWalking;
			if (this.draggingAndWalking) {
				playingAudioIdOn = PlayEvent(AudioConstants.Event.Snowplough_On, vehicleService.MainVehicle.Model3D);
			} else {
				playingAudioIdOff = PlayEvent(AudioConstants.Event.Snowplough_Off, vehicleService.MainVehicle.Model3D);
			}
		}

		public void OnBladeDraggingActivated(bool activate) {
			if (activate) {
				bladesDragging++;
			} else {
				bladesDragging--;
				if (bladesDragging < 0) {
					bladesDragging = 0;
				}
			}
		}

		protected override void FinalizeManager() {
			for (int i = 0; i < bladeDraggingTriggers.Length; i++) {
				BladeDraggingTrigger bladeDraggingTrigger = bladeDraggingTriggers[i];
				bladeDraggingTrigger.onDragging -= OnBladeDraggingActivated;
			}
			bladeDraggingTriggers = new BladeDraggingTrigger[0];

			StopEvent(ref playingAudioIdOn);
			StopEvent(ref playingAudioIdOff);
			bladesDragging = 0;
			draggingAndWalking = false;
			isWalking = false;
		}
	}
}
