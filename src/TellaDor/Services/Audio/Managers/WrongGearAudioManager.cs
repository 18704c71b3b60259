/*
 * Plays a grind sound when a manual gearbox goes into a new nonzero gear with the clutch pedal
 * below 0.2. It plays a normal gear sound when the new gear was taken with the clutch above 0.2
 * and the pedal is later released below 0.2. InitManager subscribes onServiceReady to the vehicle
 * service, and onServiceReady caches the main vehicle's engine, gearbox and input. UpdateManager
 * reads these each tick and compares the gear with the one stored on the previous tick, and
 * FinalizeManager stops both sounds.
 */
using UnityEngine;
using TellaDor;
using TellaDor.Services.Audio;
using TellaDor.Services.Audio.Managers;

using Zenject;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

namespace TellaDor.Services.Audio.Managers
{
	public class WrongGearAudioManager : BaseAudioManager
	{

		[Inject]
		private VehicleDynamics.IVehicleService vehicleService;
		[Inject]
		private Configuration.IConfiguration config;

		VehicleDynamics.IVehicle vehicle;
		private VehicleDynamics.IEngine engine;
		private VehicleDynamics.IGearbox gearbox;
		private VehicleDynamics.IVehicleInput input;
        /// <summary>
        /// Gear seen on the previous update; a shift is detected by comparing the current gear
        /// against it.
        /// </summary>
        private int gear;

        AudioID WrongGearAudioId = AudioConstants.Event.Gear_Grinds;
		AudioID GearAudioId = AudioConstants.Event.Gear;
		PlayingAudioId WrongGearAudio;
		PlayingAudioId GearAudio;

		bool ready;

		protected override void InitManager()
		{
			vehicleService.SubscribeVehicleReady(onServiceReady);

			initialized = true;
			base.InitManager();

		}

		void onServiceReady()
		{
			vehicle = vehicleService.MainVehicle.Dynamics;
			engine = vehicle.GetInteriorComponent<VehicleDynamics.IEngine>();
			gearbox = vehicle.GetInteriorComponent<VehicleDynamics.IGearbox>();
			input = vehicle.GetInteriorComponent<VehicleDynamics.IVehicleInput>();
		}


		/// <summary>
		/// Uses the components cached by onServiceReady, so it expects that callback to have run
		/// before the first update.
		/// </summary>
		protected override void UpdateManager()
		{
			if (engine.IsWorking() && gearbox.IsManual())
			{
				// Shifts into 0 are ignored. Example: 0 to 2 with the clutch at 0.8 sets ready,
				// while 0 to 2 with the clutch at 0.1 grinds instead; a pedal value of exactly 0.2
				// does neither.
				if (gearbox.Gear() != gear && gearbox.Gear() != 0)
				{
					if (input.ClutchPedal() < 0.2f)
					{
						WrongGearAudio = PlayEvent(WrongGearAudioId, vehicleService.MainVehicle.Model3D);
					}
					if (input.ClutchPedal() > 0.2f)
					{
						ready = true;
					}
				}

				// ready is set only on the tick the shift is seen, so the gear sound plays on a
				// later tick once the pedal drops below 0.2.
				if (ready && input.ClutchPedal() < 0.2f)
				{

					GearAudio = PlayEvent(GearAudioId, vehicleService.MainVehicle.Model3D);
					ready = false;
				}
			}
			else
			{
				ready = false;
			}
			// Stored even when the engine is off or the gearbox is not manual, so a gear changed
			// then is not taken as a new shift later.
			gear = gearbox.Gear();
		}

		protected override void FinalizeManager()
        {
			StopEvent(ref WrongGearAudio, true);
			StopEvent(ref GearAudio, true);
		}

	}
}
