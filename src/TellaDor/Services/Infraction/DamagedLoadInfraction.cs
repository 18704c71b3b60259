/*
 * Raises an infraction when the fork's pallet controller reports a damaged load while the vehicle
 * moves faster than 1 km/h, at most once per two-second window. The fork is looked up during
 * injection, so the main vehicle's dynamics must exist by then. Init subscribes to the pallet
 * controller and creates the edge filter. The window coroutine holds the filter's signal high for
 * its length, which is what IsInfringing reports. The overridden FireInfractionEvent counts events
 * per id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
	public class DamagedLoadInfraction : InfractionMonobehaviour
	{
		private IVehicleService _vehicleService;

		private Dictionary<InfractionId, int> _countDictionary = new Dictionary<InfractionId, int>();

		private IVehicle _query;
		private IFork _fork;

		FilteredSignalEdge flankedCollisionSignalEdge;
		private ForkPalletController forkPalletController;
		private bool _coolDown;

		public override bool IsInfringing()
		{
			return flankedCollisionSignalEdge != null && flankedCollisionSignalEdge.RawSignal;
		}

		/// <summary>
		/// Returns 0 until the first event; after that, the count for the current id.
		/// </summary>
		public override int EventCount => _countDictionary.Count == 0 ? 0 : _countDictionary[id];

		[Inject]
		private void Inject(IVehicleService vehicleService)
		{
			_vehicleService = vehicleService;
			// Fetched here, so Init only has to ask the fork for its pallet controller.
			_fork = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IFork>();
		}

		public override void Init()
        {

			forkPalletController = _fork.GetPalletController();
			forkPalletController.OnDamagedLoad += ForkPalletController_OnDamagedLoad;
			flankedCollisionSignalEdge = new FilteredSignalEdge();
			_initialized = true;

		}

		private void ForkPalletController_OnDamagedLoad()
		{
			// Reports are dropped during the window and when the vehicle is at or below 1 km/h.
			if (_coolDown == false && _vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour() > 1)
			{
				StartCoroutine(SetInfractionToFalse());
				FireInfractionEvent();

			}
		}

		/// <summary>
		/// Fires before the event is raised, which closes the cooldown window at once. The load is
		/// reported as infringing while the window lasts.
		/// </summary>
		IEnumerator SetInfractionToFalse()
		{
			// StartCoroutine runs up to the first yield before returning, so _coolDown is already
			// true and the signal high when FireInfractionEvent runs.
			_coolDown = true;
			flankedCollisionSignalEdge.Update(true);
			yield return new WaitForSeconds(2f);
			_coolDown = false;
			// After two seconds the signal drops and a new damaged-load report can fire again.
			flankedCollisionSignalEdge.Update(false);

		}

		protected override void FireInfractionEvent()
		{
			// Unknown ids are added with a count of 1, so the first event for an id creates its
			// entry.
			if (_countDictionary.ContainsKey(id))
				_countDictionary[id]++;
			else
				_countDictionary[id] = 1;
			base.FireInfractionEvent();
		}

		public override void Dispose()
		{
			_countDictionary.Clear();
			_countDictionary = null;
			if (_initialized)
			{
				forkPalletController.OnDamagedLoad -= ForkPalletController_OnDamagedLoad;
			}

			base.Dispose();
		}

	}
}
