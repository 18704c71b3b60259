/*
 * Drives a vehicle's lamps from input, ignition, gearbox and brake state. After injection it
 * registers with the orchestrator, which later calls InitializeInScene. That call runs
 * InitializeLights once the vehicle service is ready. InitializeLights instantiates a lights
 * prefab for the main vehicle and for each trailer, collects their descriptors, builds a
 * VehicleLight per LightID in _lights, and positions rotating and handlebar lights before raising
 * OnReady. Each VehicleLight pairs a condition delegate with a set callback from this class, and
 * Update calls DoSetMethod(false) on every entry each frame. Blinkers run as coroutines tracked in
 * blinkCoroutines so they can be stopped, and the main vehicle's descriptor comes first and
 * supplies BlinkTime for all blinking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using VehicleFactory;
using Zenject;

public class VehicleLightsController : MonoBehaviour, IVehicleLightsController, IInitializable, IInitializeInScene {
	public bool IsReady { get; private set; }
	public event Action OnReady;

	/// <summary>
	/// Inputs consulted by IsBraking: the main vehicle's and, when trailers exist, the last
	/// trailer's.
	/// </summary>
	private List<IVehicleInput> vehicleInputs = new List<IVehicleInput>();

	[Inject]
	private IVehicleFactoryService vehicleFactoryService;
	[Inject]
	private ICoroutineService coroutineService;
	[Inject]
	private IVehicleService vehicleService;
	[Inject]
	private IInputService inputService;

	/// <summary>
	/// Dynamics of the main vehicle and of the last trailer; the trailer one stays null when there
	/// are no trailers.
	/// </summary>
	private IVehicle vehicleQuery;
	private IVehicle lastTrailerQuery;

	/// <summary>
	/// Interior components of the main vehicle, read by the light conditions; when the gearbox is
	/// null no reverse light is registered.
	/// </summary>
	private IGearbox gearboxMainVehicle;
	private IVehicleBrakes brakesMainVehicle;
	private IIgnitionController ignitionMainVehicle;

	/// <summary>
	/// Descriptors of the main vehicle followed by each trailer that produced lights; index 0
	/// supplies BlinkTime.
	/// </summary>
	private List<VehicleLightsDescriptor> _descriptors = new List<VehicleLightsDescriptor>();

	/// <summary>
	/// Main vehicle's lights descriptor; when the factory returns null no lights are built.
	/// </summary>
	private VehicleLightsDescriptor _vehicleLights;

	/// <summary>
	/// Lights keyed by LightID, empty until InitLights runs.
	/// </summary>
	private Dictionary<LightID, VehicleLight> _lights = new Dictionary<LightID, VehicleLight>();
	/// <summary>
	/// Running blink enumerators per blinker, kept so StopBlink can find and end them.
	/// </summary>
	private Dictionary<LightID, IEnumerator<float>> blinkCoroutines = new Dictionary<LightID, IEnumerator<float>>();

	/// <summary>
	/// Fixed set of light kinds; the constructor value is the input action id passed to
	/// inputService.GetButton, and the private constructor limits instances to the static fields.
	/// </summary>
	public class LightID {
		public static LightID SideLight = new LightID(8);
		public static LightID DippedBeam = new LightID(9);
		public static LightID FullBeam = new LightID(10);
		public static LightID FrontFog = new LightID(13);
		public static LightID RearFog = new LightID(14);
		public static LightID LeftBlinker = new LightID(11);
		public static LightID RightBlinker = new LightID(12);
		public static LightID Warning = new LightID(7);
		public static LightID Brake = new LightID(0);
		public static LightID RearGear = new LightID(53);
		public static LightID Emergency = new LightID(247);
		public static LightID Rotary = new LightID(447);
		public static LightID LightBurst = new LightID(267);
		public static LightID FrontWorkLight = new LightID(448);
		public static LightID BackWorkLight = new LightID(449);

		private int inputAction;

		private LightID(int inputAction) {
			this.inputAction = inputAction;
		}

		public int InputAction {
			get { return inputAction; }
			set { inputAction = value; }
		}

		/// <summary>
		/// Equality falls back to object.Equals, that is reference identity, while the hash is the
		/// action id; lookups work by using the static instances as keys.
		/// </summary>
		public override bool Equals(object obj) {
			if (!(obj is LightID))
				return false;
			return base.Equals(obj);
		}

		public override int GetHashCode() {
			return inputAction;
		}
	}

	private Animator _animator;
	private bool _automaticRotaryLight;

	public void Initialize() { }

	/// <summary>
	/// Zenject calls this after injection; it only registers with the orchestrator, which later
	/// calls InitializeInScene.
	/// </summary>
	[Inject]
	void Init(IOrchestrator o) {
		SubscribeToFlow(o);
	}

	private void SubscribeToInput() {
	}

	private const int RotaryActionName = 447;

	private void OnRotaryInputPressed(InputEventData obj) {
		AnimateRotatingLights(true);
	}
	private void OnRotaryInputReleased(InputEventData obj) {
		AnimateRotatingLights(false);
	}

	/// <summary>
	/// A non-null argument means the call came through OnServiceReady, so the handler is detached;
	/// a null one means InitializeInScene called it directly. The gearbox is fetched before
	/// InitLights because InitLights checks it to decide on the reverse light.
	/// </summary>
	private void InitializeLights(IService service) {
		if (ObjectUtil.IsNotNull(service)) {
			vehicleService.OnServiceReady -= InitializeLights;
		}

		vehicleService.OnCompletedSpawn += OnSpawn;

		vehicleQuery = vehicleService.MainVehicle.Dynamics;

		var vehicleInput = vehicleQuery.GetInteriorComponent<IVehicleInput>();
		if (vehicleInput != null) {
			vehicleInputs.Add(vehicleInput);
		}

		gearboxMainVehicle = vehicleQuery.GetInteriorComponent<IGearbox>();
		ignitionMainVehicle = vehicleQuery.GetInteriorComponent<IIgnitionController>();
		brakesMainVehicle = vehicleQuery.GetInteriorComponent<IVehicleBrakes>();

		InstantiateLightsPrefabs();
		CheckAutomaticRotaryLight();

		// Without a main lights prefab nothing is built, yet IsReady is still set and OnReady
		// raised.
		if (_vehicleLights != null) {
			InitLights();
			PositionRotatingLights();	
			PositionHandlebarLights();
			SubscribeToInput();
		}

		IsReady = true;
		if (OnReady != null)
			OnReady();
	}

	/// <summary>
	/// Sets the flag if any descriptor, main or trailer, asks for automatic rotary lights; it is
	/// never cleared here.
	/// </summary>
	private void CheckAutomaticRotaryLight() {
		for (int i = 0; i < _descriptors.Count; i++) {
			if (_descriptors[i].AutomaticRotaryLight) {
				_automaticRotaryLight = true;
				break;
			}
		}
	}

	/// <summary>
	/// After a spawn completes, re-syncs the rotor animation with the Rotary light's current
	/// status.
	/// </summary>
	void OnSpawn() {
		CheckInputAndRotatingLightStatus();
	}

	/// <summary>
	/// Rebuilds _descriptors from the factory output. Trailer i uses TrailerFactories[i], so that
	/// list must be at least as long as Trailers; a trailer whose factory returns null is skipped.
	/// Without trailers it returns before lastTrailerQuery is set.
	/// </summary>
	private void InstantiateLightsPrefabs() {
		_descriptors = new List<VehicleLightsDescriptor>();

		_vehicleLights = vehicleFactoryService.MotorVehicleFactory.InstantiateLights();
		if (_vehicleLights != null) {
			vehicleService.MainVehicle.AddChild(_vehicleLights.transform);

			_descriptors.Add(_vehicleLights);
			vehicleService.MainVehicle.AddChild(_vehicleLights.transform);
			_descriptors.Add(_vehicleLights);

			int trailerCount = vehicleService.Trailers.Length;
			if (trailerCount < 1)
				return;

			for (int i = 0; i < vehicleService.Trailers.Length; i++) {
				var lights = vehicleFactoryService.TrailerFactories[i].InstantiateLights();

				if (ObjectUtil.IsNotNull(lights)) {
					vehicleService.Trailers[i].AddChild(lights.transform);
					_descriptors.Add(lights);
				}
			}

			// Only the last trailer's input joins vehicleInputs for brake checks.
			lastTrailerQuery = vehicleService.Trailers[trailerCount - 1].Dynamics;

			var lastTrailerInput = lastTrailerQuery.GetInteriorComponent<IVehicleInput>();
			if (lastTrailerInput != null) {
				vehicleInputs.Add(lastTrailerInput);
			}
		}
	}

	/// <summary>
	/// Moves rotating light i under container transform i at local origin. Null containers are
	/// skipped with a warning, and a count mismatch stops the loop. The animator is looked up only
	/// here, so without a container _animator stays null and AnimateRotatingLights does nothing.
	/// </summary>
	private void PositionRotatingLights() {
		var _container = vehicleService.MainVehicle.GetComponentInVehicle<SelectionRotatingLightContainerDescriptor>();

		if (ObjectUtil.IsNotNull(_container)) {
			List<Transform> containers = _container.selectionRotatingLightContainers;

			for (int i = 0; i < containers.Count; i++) {
				if (ObjectUtil.IsNull(containers[i])) {
					Debug.LogWarning("Rotary container is missing: " + i);
					continue;
				}

				if (containers.Count != _vehicleLights.RotatingLights.Length) {
					Debug.LogWarning("VehicleLightsDescriptor"+ _vehicleLights.RotatingLights.Length +" lenght and SelectionRotatingLightContainerDescriptor " + containers.Count + " length is different.");
					break;
				}

				_vehicleLights.RotatingLights[i].transform.SetParent(containers[i]);
				_vehicleLights.RotatingLights[i].transform.localPosition = Vector3.zero;
			}

			// Starts from Rotate false; CheckInputAndRotatingLightStatus then sets it from the
			// current Rotary status.
			_animator = vehicleService.MainVehicle.GetComponentInVehicle<Animator>();
			if (_animator)
				_animator.SetBool("Rotate", false);
			else
				Debug.LogWarning("Animator is null in " + vehicleService.MainVehicle.Id);

			CheckInputAndRotatingLightStatus();
		}
	}

	private void PositionHandlebarLights() {
		// Passes method groups, leaving VehicleLightsUtils to invoke the descriptor lookups.
		VehicleLightsUtils.PositionHandlebarLights(vehicleService.MainVehicle.GetComponentInVehicle<HandlebarDescriptor>, _vehicleLights.GetComponent<HandlebarElementsDescriptor>);
	}

	/// <summary>
	/// Acts only if a Rotary light was registered, which requires rotating lights on the main
	/// descriptor.
	/// </summary>
	private void CheckInputAndRotatingLightStatus() {
		if (_lights.ContainsKey(LightID.Rotary)) {
			var startsOn = GetLightStatus(LightID.Rotary);
			AnimateRotatingLights(startsOn);
		}
	}

	/// <summary>
	/// Writes the Animator parameter only when it differs from the requested value.
	/// </summary>
	private void AnimateRotatingLights(bool status) {
		if (_animator != null && _animator.GetBool("Rotate") != status) {
			_animator.SetBool("Rotate", status);
		}
	}

	/// <summary>
	/// Builds each light with its shader property name, the renderer list, an on-condition and the
	/// callback that applies it, then calls DoSetMethod(true) once on each. Emergency and Rotary
	/// are added only when the main descriptor has such lamps, and RearGear only when a gearbox
	/// exists.
	/// </summary>
	private void InitLights() {
		var _renderer = LoadRenderer();
		_lights.Clear();

		_lights.Add(LightID.SideLight, new VehicleLight(LightID.SideLight, "_Position", _renderer, CreateTurnOnLightCondition(LightID.SideLight.InputAction), SetLightsDefaultBehaviour, AllLightsOfType(LightID.SideLight)));
		_lights.Add(LightID.DippedBeam, new VehicleLight(LightID.DippedBeam, "_Dips", _renderer, CreateTurnOnLightCondition(LightID.DippedBeam.InputAction), SetLightsDefaultBehaviour, AllLightsOfType(LightID.DippedBeam)));
		_lights.Add(LightID.FullBeam, new VehicleLight(LightID.FullBeam, "_Beams", _renderer, CreateTurnOnLightCondition(LightID.FullBeam.InputAction), SetLightsDefaultBehaviour, AllLightsOfType(LightID.FullBeam)));
		// Light burst is keyed LightBurst but uses the FullBeam id, shader name and lamps, with
		// its own input action and SetLightBurst as callback.
		_lights.Add(LightID.LightBurst, new VehicleLight(LightID.FullBeam, "_Beams", _renderer, CreateTurnOnLightCondition(LightID.LightBurst.InputAction), SetLightBurst, AllLightsOfType(LightID.FullBeam)));
		_lights.Add(LightID.FrontFog, new VehicleLight(LightID.FrontFog, "_FFog", _renderer, CreateTurnOnLightCondition(LightID.FrontFog.InputAction), SetLightsDefaultBehaviour, AllLightsOfType(LightID.FrontFog)));
		_lights.Add(LightID.RearFog, new VehicleLight(LightID.RearFog, "_BFog", _renderer, CreateTurnOnLightCondition(LightID.RearFog.InputAction), SetLightsDefaultBehaviour, AllLightsOfType(LightID.RearFog)));
		_lights.Add(LightID.LeftBlinker, new VehicleLight(LightID.LeftBlinker, "_LBlinker", _renderer, CreateTurnOnLightCondition(LightID.LeftBlinker.InputAction), SetBlinker, AllLightsOfType(LightID.LeftBlinker)));
		_lights.Add(LightID.RightBlinker, new VehicleLight(LightID.RightBlinker, "_RBlinker", _renderer, CreateTurnOnLightCondition(LightID.RightBlinker.InputAction), SetBlinker, AllLightsOfType(LightID.RightBlinker)));
		// Warning has no lamps or shader name of its own; SetWarnings drives both blinkers
		// instead.
		_lights.Add(LightID.Warning, new VehicleLight(LightID.Warning, "", _renderer, CreateTurnOnLightCondition(LightID.Warning.InputAction), SetWarnings, AllLightsOfType(LightID.Warning)));
		// Brake depends on IsBraking rather than on a button.
		_lights.Add(LightID.Brake, new VehicleLight(LightID.Brake, "_Brakes", _renderer, IsBraking, SetLightsDefaultBehaviour, AllLightsOfType(LightID.Brake)));

		_lights.Add(LightID.FrontWorkLight, new VehicleLight(LightID.FrontWorkLight, "_B", _renderer, CreateTurnOnLightCondition(LightID.FrontWorkLight.InputAction), SetLightsDefaultBehaviour, AllLightsOfType(LightID.FrontWorkLight)));
		_lights.Add(LightID.BackWorkLight, new VehicleLight(LightID.BackWorkLight, "_G", _renderer, CreateTurnOnLightCondition(LightID.BackWorkLight.InputAction), SetLightsDefaultBehaviour, AllLightsOfType(LightID.BackWorkLight)));

		CheckAndAdd(LightID.Emergency, new VehicleLight(LightID.Emergency, "_Emergency", _renderer, CreateTurnOnLightCondition(LightID.Emergency.InputAction), SetBlinker, AllLightsOfType(LightID.Emergency)), _vehicleLights.RearEmergencyLights);
		CheckAndAdd(LightID.Rotary, new VehicleLight(LightID.Rotary, "_R", _renderer, RotaryLightEnabled, SetLightsDefaultBehaviour, AllLightsOfType(LightID.Rotary)), _vehicleLights.RotatingLights);

		if (gearboxMainVehicle != null) {
			_lights.Add(LightID.RearGear, new VehicleLight(LightID.RearGear, "_BackGear", _renderer, IsReversing, SetLightsDefaultBehaviour, AllLightsOfType(LightID.RearGear)));
		}

		// Update calls DoSetMethod(false) on these same entries every frame.
		foreach (var light in _lights.Values) {
			light.DoSetMethod(true);
		}
	}

	/// <summary>
	/// Automatic mode follows ignition alone (On or Drive); manual mode needs the button held and
	/// ignition not Off. It also updates the rotor animation each time it is evaluated.
	/// </summary>
	private bool RotaryLightEnabled() {
		bool status = false;

		if (_automaticRotaryLight) {
			status = ignitionMainVehicle.Status == IgnitionState.On || ignitionMainVehicle.Status == IgnitionState.Drive;
		} else {
			status = inputService.GetButton(LightID.Rotary.InputAction) && !(ignitionMainVehicle.Status == IgnitionState.Off);
		}

		AnimateRotatingLights(status);

		return status;
	}

	/// <summary>
	/// Manual gearboxes count as reversing on a negative gear; automatic ones when the selector is
	/// R.
	/// </summary>
	private bool IsReversing() {
		if (gearboxMainVehicle.IsManual()) {
			return gearboxMainVehicle.Gear() < 0;
		} else {
			return gearboxMainVehicle.GetAutomaticMode() == GearboxAutomaticGear.R;
		}
	}

	/// <summary>
	/// Returns a delegate that reads the button each time it is called, not once. With the default
	/// needsKeyContact, ignition Off keeps the light off even while the button is held; every call
	/// in this class uses the default.
	/// </summary>
	private Func<bool> CreateTurnOnLightCondition(int actionId, bool needsKeyContact = true) {
	
		if (!needsKeyContact) {
			return () => { return inputService.GetButton(actionId); };
		}

		return () => {
			return ignitionMainVehicle.Status != IgnitionState.Off && inputService.GetButton(actionId);
		};
	}

	/// <summary>
	/// One main skinned mesh per descriptor, in descriptor order.
	/// </summary>
	private List<SkinnedMeshRenderer> LoadRenderer() {
		List<SkinnedMeshRenderer> _renderer = new List<SkinnedMeshRenderer>();

		foreach (var desc in _descriptors) {
			_renderer.Add(desc.Vehicle.mainSkinnedMesh);
		}
		return _renderer;
	}

	/// <summary>
	/// The caller has already constructed the VehicleLight; it is stored only when the main
	/// descriptor's array is non-null and non-empty.
	/// </summary>
	private void CheckAndAdd(LightID lightId, VehicleLight vehicleLight, Light[] lightDescriptor) {
		if (ObjectUtil.IsNotNull(lightDescriptor) && lightDescriptor.Length > 0) {
			_lights.Add(lightId, vehicleLight);
		}
	}

	/// <summary>
	/// With registered inputs, braking is true when any input brakes without a hidden brake, or
	/// when either main brake exceeds 0.05; for example, front 0.03 and rear 0.06 gives true. With
	/// no inputs it falls back to input axis 0 above 0.1.
	/// </summary>
	private bool IsBraking() {
		if (vehicleInputs.Count > 0) {
			return vehicleInputs.Any((input) => input.IsBraking() && !input.IsHiddenBrake()) ||
					brakesMainVehicle.FrontBrake > 0.05 ||
					brakesMainVehicle.RearBrake > 0.05;
		} else {
			return inputService.GetAxis(0) > 0.1f;
		}
	}

	/// <summary>
	/// Concatenates the matching array from every descriptor, main first, then trailers. Types
	/// without a branch here, such as Warning and LightBurst, yield an empty list.
	/// </summary>
	private List<Light> AllLightsOfType(LightID lightType) {
		List<Light> allLightsOfType = new List<Light>();

		foreach (var desc in _descriptors) {
			if (lightType.Equals(LightID.SideLight))
				allLightsOfType.AddRange(desc.PositionLights);

			if (lightType.Equals(LightID.DippedBeam))
				allLightsOfType.AddRange(desc.BeamLights);

			if (lightType.Equals(LightID.FullBeam))
				allLightsOfType.AddRange(desc.FullBeamLights);

			if (lightType.Equals(LightID.FrontFog)) 
				allLightsOfType.AddRange(desc.FrontFogLights);

			if (lightType.Equals(LightID.RearFog)) {
				allLightsOfType.AddRange(desc.RearFogLights);
			}

			if (lightType.Equals(LightID.LeftBlinker)) {
				allLightsOfType.AddRange(desc.LeftBlinkerLights);
			}

			if (lightType.Equals(LightID.RightBlinker)) {
				allLightsOfType.AddRange(desc.RightBlinkerLights);
			}

			if (lightType.Equals(LightID.Brake)) {
				allLightsOfType.AddRange(desc.BrakeLights);
			}

			if (lightType.Equals(LightID.RearGear)) {
				allLightsOfType.AddRange(desc.RearGearLights);
			}

			if (lightType.Equals(LightID.Emergency)) {
				allLightsOfType.AddRange(desc.RearEmergencyLights);
			}

			if (lightType.Equals(LightID.Rotary)) {
				allLightsOfType.AddRange(desc.RotatingLights);
			}

			if (lightType.Equals(LightID.FrontWorkLight)) {
				allLightsOfType.AddRange(desc.FrontWorkLights);
			}

			if (lightType.Equals(LightID.BackWorkLight)) {
				allLightsOfType.AddRange(desc.BackWorkLights);
			}
		}

		return allLightsOfType;
	}

	/// <summary>
	/// Re-evaluates every light each frame; before InitLights the dictionary is empty, so nothing
	/// happens.
	/// </summary>
	public void Update() {
		foreach (var light in _lights.Values) {
			light.DoSetMethod(false);
		}
	}

	/// <summary>
	/// Applies a light's state to its lamps and to its shader; ignored for unregistered ids.
	/// </summary>
	void SetLightsDefaultBehaviour(LightID id) {
		if (_lights.ContainsKey(id)) {
			_lights[id].SetLights();
			_lights[id].SetShader();
		}
	}

	/// <summary>
	/// While hazards are on, plain blinker requests are ignored so the hazard blink is kept;
	/// Emergency is exempt. A light that is on starts a blink coroutine timed by the first
	/// descriptor's BlinkTime and recorded for StopBlink; a light that is off stops any blink and
	/// restores the default state.
	/// </summary>
	public void SetBlinker(LightID blinker) {
		if (_lights.ContainsKey(LightID.Warning) && _lights[LightID.Warning].CurrentStatus && !blinker.Equals(LightID.Emergency)) {
			return;
		}

		if (_lights.ContainsKey(blinker) && _lights[blinker].CurrentStatus) {
			blinkCoroutines.Add(blinker, coroutineService.StartCoroutine(this, _lights[blinker].Blink(_descriptors[0].BlinkTime)));
		} else {
			if (blinkCoroutines.ContainsKey(blinker)) {
				StopBlink(blinker);
			}
			SetLightsDefaultBehaviour(blinker);
		}
	}

	public void SetLightBurst(LightID burst) {
		if (_lights.ContainsKey(burst)) {
			_lights[burst].Burst();
		}
	}

	/// <summary>
	/// Always stops both blinkers first. When hazards are on, both blink with the first
	/// descriptor's BlinkTime; when off, each blinker goes back through DoSetMethod(true) so its
	/// own state returns. Both blinker entries must exist, which InitLights ensures.
	/// </summary>
	public void SetWarnings(LightID warning) {
		StopBlink(LightID.LeftBlinker);
		StopBlink(LightID.RightBlinker);

		if (_lights.ContainsKey(warning) && _lights[warning].CurrentStatus) {
			blinkCoroutines.Add(LightID.LeftBlinker, coroutineService.StartCoroutine(this, _lights[LightID.LeftBlinker].Blink(_descriptors[0].BlinkTime)));
			blinkCoroutines.Add(LightID.RightBlinker, coroutineService.StartCoroutine(this, _lights[LightID.RightBlinker].Blink(_descriptors[0].BlinkTime)));
		} else {
			_lights[LightID.RightBlinker].DoSetMethod(true);
			_lights[LightID.LeftBlinker].DoSetMethod(true);
		}
	}

	/// <summary>
	/// No-op when the blinker is not blinking.
	/// </summary>
	private void StopBlink(LightID blinker) {
		if (!blinkCoroutines.ContainsKey(blinker))
			return;

		coroutineService.StopCoroutine(this, blinkCoroutines[blinker]);
		blinkCoroutines.Remove(blinker);
	}

	/// <summary>
	/// False for lights that are not registered, such as Rotary on a vehicle without rotating
	/// lights.
	/// </summary>
	public bool GetLightStatus(LightID lightID) {
		return _lights.ContainsKey(lightID) && _lights[lightID].CurrentStatus;
	}

	public void SetLightEnabled(LightID lightID, bool IsEnabled) {
		if (_lights.ContainsKey(lightID)) {
			_lights[lightID].SetEnable(IsEnabled);
		}
	}

	private void UnSubscribeInput() {
		vehicleService.OnCompletedSpawn -= OnSpawn;
	}

	/// <summary>
	/// Detaches from the vehicle service before dropping the lists and disposing the blink
	/// enumerators.
	/// </summary>
	private void OnDestroy() {
		UnSubscribeInput();
		CleanResources();
	}

	private void CleanResources() {
		_descriptors.Clear();
		_descriptors = null;

		_lights.Clear();
		_lights = null;

		vehicleInputs.Clear();
		vehicleInputs = null;

		// Iterates a copy of the keys so that assigning entries does not disturb the enumeration.
		foreach (var blinker in blinkCoroutines.Keys.ToList()) {
			blinkCoroutines[blinker].Dispose();
			blinkCoroutines[blinker] = null;
		}
	}

	#region IInitializeInScene implementation

	public void SubscribeToFlow(IOrchestrator orchestrator) {
		orchestrator.SubscribeInitializeInScene(this);
	}

	/// <summary>
	/// Called by the orchestrator; runs InitializeLights now or defers it to OnServiceReady.
	/// </summary>
	public void InitializeInScene() {
		if (vehicleService.IsServiceReady) {
			InitializeLights(null);
		} else {
			vehicleService.OnServiceReady += InitializeLights;
		}
	}

	#endregion
}
