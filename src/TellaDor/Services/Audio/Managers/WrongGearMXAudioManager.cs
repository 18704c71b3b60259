/*
 * Plays gear sounds for a manual gearbox. A shift into a new nonzero gear with the clutch pedal
 * below 0.2 may grind, and a shift made with the clutch above 0.2 plays a gear sound once the
 * pedal is released below 0.2. Without the clutch, gear 1 and negative gears always grind, but
 * gears 2 and up grind only when engine RPM is outside 55–80 % of MaxRPM. onServiceReady,
 * subscribed in InitManager, caches the engine, gearbox and input. UpdateManager compares the gear
 * with the previous tick's gear each tick, and FinalizeManager stops both sounds.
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
	public class WrongGearMXAudioManager : BaseAudioManager
	{

		[Inject]
		private VehicleDynamics.IVehicleService vehicleService;
		[Inject]
		private Configuration.IConfiguration config;

		VehicleDynamics.IVehicle vehicle;
		private VehicleDynamics.IEngine engine;
		private VehicleDynamics.IGearbox gearbox;
		private VehicleDynamics.IVehicleInput input;
        private int gear;
		/// <summary>
		/// Reference RPM for the grind window; with 2500 the silent window runs from 1375 to 2000
		/// RPM.
		/// </summary>
		[SerializeField]
		private float MaxRPM = 2500f;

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


        protected override void UpdateManager()
		{
			if (engine.IsWorking() && gearbox.IsManual())
			{
				if (gearbox.Gear() != gear && gearbox.Gear() != 0)
				{
					if (input.ClutchPedal() < 0.2f)
					{
						// Gear 1 and any negative gear grind whenever they are taken with the
						// clutch below 0.2.
						if (gearbox.Gear() == 1 || gearbox.Gear() < 0)
						{
							WrongGearAudio = PlayEvent(WrongGearAudioId, vehicleService.MainVehicle.Model3D);
						}
						if (gearbox.Gear() >= 2)
						{
							// Example with MaxRPM 2500: a clutchless shift into 3rd at 1800 RPM is
							// silent, while at 1200 or 2200 RPM it grinds. A silent clutchless
							// shift also leaves ready unset, so no gear sound follows it.
							if (engine.Rpm() < (MaxRPM * 0.55f) || engine.Rpm() > (MaxRPM *0.8f))
							{
								WrongGearAudio = PlayEvent(WrongGearAudioId, vehicleService.MainVehicle.Model3D);
							}
						}
					}
					if (input.ClutchPedal() > 0.2f)
					{
						ready = true;
					}
				}

				// ready is only set on the tick a shift is seen with the clutch pressed, so the
				// gear sound plays on the later tick when the pedal drops below 0.2.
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
			// Stored on every tick, including when the engine is off, so a gear changed then is
			// not taken as a shift later.
			gear = gearbox.Gear();
		}

		protected override void FinalizeManager()
        {
			StopEvent(ref WrongGearAudio, true);
			StopEvent(ref GearAudio, true);
		}

	}
}
