/*
 * Configures the scene's vegetation system for the current mode and environment. In VR it destroys
 * every object tagged Vegetation_GRP; otherwise it registers render cameras, sets sun light and
 * wind zone when a sky manager exists, loads the baked storage package for the localized
 * vegetation type, and keeps the snow amount in step with the weather. UpdateVegetation applies
 * density and distance presets picked by VR or training-manager mode. Each initialization path but
 * the duplicate-instance one ends in FinalizeInitialization, so readiness is raised even without a
 * vegetation manager.
 */
using AwesomeTechnologies.Vegetation.PersistentStorage;
using AwesomeTechnologies.VegetationStudio;
using AwesomeTechnologies.VegetationSystem;
using System.Collections.Generic;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using Zenject;
using EnvironmentParams = TellaDor.Services.EnvironmentService.EnvironmentParams;
using TellaDor.Services.SceneryService;
using TellaDor;
using TellaDor.Configuration;
using TellaDor.SimulatorModes;
using TellaDor.Services;
using TellaDor.Services.VR;

[CreateAssetMenu(menuName = "Services/VegetationService")]
public class VegetationService : MonoService, IVegetationService {

    [Inject] private IEnvironmentService _environmentService;
    [Inject] private IAWSCameraService _cameraService;
	/// <summary>
	/// Optional binding that can be null; AddCamerasCommon then registers only the main logic
	/// camera's environment cameras.
	/// </summary>
	[InjectOptional] private IAWSPIPOCameraService _pipoCameraService;
	[Inject] private IConfiguration _configuration;
	[Inject] private IDataBusService _dataBusService;
	[Inject] private ISimulatorModes _simMode;
    [Inject] private IGlobalVRService _globalVrService;
    [Inject] IRearviewService _rearviewService;
	[Inject] private ILocalizationService _localizationService;
	private const string Vegetation_GRP = "Vegetation_GRP";

	private EnvironmentParams.TVegetation vegetationBase;

	/// <summary>
	/// Storage of the first vegetation system, which receives the baked package.
	/// </summary>
	PersistentVegetationStorage bakedVegetationHolder;

	/// <summary>
	/// Presets picked by UpdateVegetation from the VR or simulation values of the setting.
	/// </summary>
	VegetationSetting.VegetationDensity _vegetationDensity;
	VegetationSetting.VegetationDistance _vegetationDistance;
	VegetationSetting.VegetationDistance _vegetationlowVisibilityDistance;

	private DataBusObject dataBusObject;
	bool fullBeamLightsEnabled;
    
    [HideInInspector]
    public override event ServiceReady OnServiceReady;
    [HideInInspector]
    public override event ServiceInitializationFailed OnServiceFailed;

	public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
	{
		if (CheckInstance())
		{
			OnServiceFailed?.Invoke(this, (int)ErrorServiceCode.ServiceInstancedTwice, SEVERITY.ERROR, string.Format("Service {0} has been instanced twice", ServiceName));
			return;
		}

        // Without a vegetation manager the service is marked ready with nothing configured.
        if (VegetationStudioManager.Instance == null)
        {
            FinalizeInitialization();
            return;
        }

        // Read before the VR check because UpdateVegetation uses its VR presets too.
        _vegetationSetting = _configuration.GetSetting<VegetationSetting>();

        // In VR every object tagged Vegetation_GRP is destroyed and nothing else is configured, so
        // the list field stays null in that mode.
        if (_globalVrService.IsVR())
        {
            foreach (var item in GameObject.FindGameObjectsWithTag(Vegetation_GRP))
            {
                // DestroyImmediate removes them at once rather than at the end of the frame.
                GameObject.DestroyImmediate(item);
            }
            FinalizeInitialization();
            return;
        }

        // Must be set before OnEnvConfiguration can run, since that handler returns early while
        // this list is null.
        _vegetationSystemList = VegetationStudioManager.Instance.VegetationSystemList;

		_environmentService.OnEnvConfiguration += OnEnvConfiguration;

		// An environment that is already ready has its configuration applied now; otherwise a
		// one-shot handler applies it on readiness, and later changes arrive through
		// OnEnvConfiguration.
		if (_environmentService.IsServiceReady) {
			OnEnvConfiguration (_environmentService.EnvironmentConfig);
		} else {
			_environmentService.OnServiceReady += OnEnvironmentServiceReady;
		}

        AddEnvironmentCameras();

        // Without the sky manager neither the sun light nor the wind zone is set.
        if (EnviroSkyMgr.instance != null)
        {
            VegetationStudioManager.SetSunDirectionalLight((EnviroSkyMgr.instance.Components.DirectLight).GetComponent<Light>());
            SetWindZone();
        }

        SubscribeToLights();

        SetPersistentVegetationStoragePackage();

        FinalizeInitialization();
	}

	private void SetPersistentVegetationStoragePackage() {
		EnvironmentParams.TVegetation vegetationType = _localizationService.GetSetting<VegetationLocalizationSetting>().VegetationType;
		// Needs at least one vegetation system in the manager's list, since only the first one's
		// storage is used.
		bakedVegetationHolder = VegetationStudioManager.Instance.VegetationSystemList[0].PersistentVegetationStorage;
		// The package is chosen by the localized vegetation type; nothing is set when the package
		// or the storage is null.
		PersistentVegetationStoragePackage persistentVegetationPackage = _vegetationSetting.GetPersistentVegetationStoragePackage(vegetationType);
		if (ObjectUtil.IsNotNull(persistentVegetationPackage) && ObjectUtil.IsNotNull(bakedVegetationHolder)) {
			bakedVegetationHolder.SetPersistentVegetationStoragePackage(persistentVegetationPackage);
		}
	}

    /// <summary>
    /// Marks the service ready and raises the event; OnLoad reaches it too.
    /// </summary>
    private void FinalizeInitialization()
    {
        IsServiceReady = true;
        OnServiceReady?.Invoke(this);
    }

    private void OnEnvironmentServiceReady(IService service)
    {
        // Unsubscribes first so the handler runs once.
        _environmentService.OnServiceReady -= OnEnvironmentServiceReady;
        OnEnvConfiguration(_environmentService.EnvironmentConfig);
    }

    /// <summary>
    /// Undoes the environment and light subscriptions made during initialization.
    /// </summary>
    public void FinalizeInScene()
	{
		_environmentService.OnEnvConfiguration -= OnEnvConfiguration;
        UnsubscribeToLights();
	}

	private void SetWindZone()
	{
        foreach (VegetationSystemPro itemSys in VegetationStudioManager.Instance.VegetationSystemList)
        {
            // Every system shares the sky manager's wind zone; only called when that manager
            // exists.
            itemSys.SelectedWindZone = EnviroSkyMgr.instance.Components.windZone;
        }
	}

	private void WarmUpVegetation ()
	{
		foreach (VegetationSystemPro vegSys in VegetationStudioManager.Instance.VegetationSystemList) {
			foreach (VegetationCell cell in vegSys.VegetationCellList) {
				vegSys.SpawnVegetationCell (cell);
			}
		}
	}

	public void UpdateVegetation()
	{
		// VR and simulation each have their own density, distance and low-visibility distance
		// presets.
		if (_globalVrService.IsVR())
		{
			_vegetationDensity = _vegetationSetting.vrDensity;
			_vegetationDistance = _vegetationSetting.vrDistance;
			_vegetationlowVisibilityDistance =_vegetationSetting.vrLowVisibilityDistance;
		}
		else {
			_vegetationDensity = _vegetationSetting.simulationDensity;
			_vegetationDistance = _vegetationSetting.simulationDistance;
			_vegetationlowVisibilityDistance = _vegetationSetting.simulationLowVisibilityDistance;
		}

		// Training-manager mode overrides the presets with fixed distances, plants 1000, trees
		// 100, billboards 2000, and keeps only tree density, with plant and grass density at zero.
		if (_simMode.IsTrainingManagerMode())
		{
			UpdateVegetationDistances(1000, 100, 2000);
			UpdateVegetationDensity(_vegetationDensity.treeDensity, 0, 0);
			return;
		}

		UpdateVegetationDensity(_vegetationDensity);
		UpdateVegetationDistances(_vegetationDistance);
	}

	/// <summary>
	/// Reused lookup key whose Intensity is overwritten on each snow configuration before indexing
	/// the setting.
	/// </summary>
	VegetationSetting.VegetationKey key = new VegetationSetting.VegetationKey(EnvironmentParams.TIntensity.NONE);

	List<VegetationSystemPro> _vegetationSystemList;
	VegetationSetting _vegetationSetting;
	/// <summary>
	/// Whether snow is currently applied; it starts false, so a first configuration without snow
	/// changes nothing.
	/// </summary>
	bool _snowEnabled;
	private void OnEnvConfiguration(IEnvironmentConfiguration environmentConfiguration)
	{
		// Returns early when the manager or the system list is missing.
		if (VegetationStudioManager.Instance == null
		    || _vegetationSystemList == null)
			return;
		
		var snowEnabled =
			environmentConfiguration.CurrentWeather.Equals(EnvironmentParams.TWeather.SNOW);

		// While snowing, the amount is reapplied on every configuration so an intensity change
		// takes effect; the intensity comes from the service's current configuration, the weather
		// from the argument.
		if (snowEnabled.Equals(true)) 
		{
			key.Intensity = _environmentService.EnvironmentConfig.CurrentIntensity;
			_snowEnabled = true;

			SetSnowValue(_vegetationSetting.Setting[key]);
		} 
		else if (!snowEnabled.Equals(_snowEnabled)) 
		{
			// Snow is cleared only on the change away from snow, e.g. another weather after snow
			// sets the amount to 0 once.
			if (snowEnabled.Equals(false))
			{
				_snowEnabled = false;
				SetSnowValue(0f);	
			}
		}
	}

	private void SetSnowValue(float value)
	{
		for (var index = 0; index < _vegetationSystemList.Count; index++)
		{
			// Systems already at the amount are skipped, so materials are refreshed only where the
			// value changed.
			if(!_vegetationSystemList[index].EnvironmentSettings.SnowAmount.Equals(value))
			{
				_vegetationSystemList[index].EnvironmentSettings.SnowAmount = value;
				_vegetationSystemList[index].RefreshMaterials();	
			}
		}
	}

	void SubscribeToLights()
	{
		// The bus subscription exists only in simulation mode with a bus; UnsubscribeToLights
		// checks the same condition so the pair matches.
		if (_simMode.IsSimulationMode() && ObjectUtil.IsNotNull(_dataBusService))
			_dataBusService.SubscribeOnChangeValue(DataBusKey.FullBeamLights, OnLights);
		
	}

	void OnLights(DataBusObject data)
	{
	}

	void UnsubscribeToLights()
	{
		if (_simMode.IsSimulationMode() && ObjectUtil.IsNotNull(_dataBusService))
			_dataBusService.UnsubscribeOnChangeValue(DataBusKey.FullBeamLights, OnLights);
	}

	private void AddEnvironmentCameras()
	{
		// Training-manager mode registers only the Camera on or under the main camera object;
		// other modes register the logic cameras' environment cameras.
		if (_simMode.IsTrainingManagerMode())
			AddCamerasTM();
		else
			AddCamerasCommon();
	}

	void AddCamerasCommon()
	{
		foreach (var camera in _cameraService.MainLogicCamera.EnvironmentCameras)
		{
			AddCamera(camera);
		}

		if (_pipoCameraService == null)
			return;

		foreach (var camera in _pipoCameraService.POLogicCamera.EnvironmentCameras)
		{
			AddCamera(camera);
		}
	}

	void AddCamerasTM()
	{
		AddCamera(_cameraService.MainCamera.GetComponentInChildren<Camera>());
	}

	public void AddCamera(Camera camera)
	{
		VegetationStudioManager.AddCamera(camera, false, true, false);
	}

	public void RemoveCamera(Camera camera)
	{
		VegetationStudioManager.RemoveCamera(camera);
	}

	private void AddRearviewsCameras()
	{
		// Registers each rearview camera with the same flags as AddCamera.
		var rearviewCameras = _rearviewService.GetRearviewCameras();

		foreach (var rearviewCamera in rearviewCameras)
		{
			VegetationStudioManager.AddCamera(rearviewCamera, false, true, false);
		}
	}

	/// <summary>
	/// Updates the distances of vegetation in the current vegetation system
	/// </summary>
	/// <param name="vd">new distances object</param>
	public void UpdateVegetationDistances(VegetationSetting.VegetationDistance vd)
	{
		UpdateVegetationDistances(vd.vegetationDistance, vd.treeDistance, vd.billboardDistance);
	}

	/// <summary>
	/// Updates the distances of vegetation in the current vegetation system
	/// </summary>
	/// <param name="vegetationDist">plants distance</param>
	/// <param name="treeDist">trees distance</param>
	/// <param name="billboardDist">billboard distance</param>
	public void UpdateVegetationDistances (float vegetationDist, float treeDist, float billboardDist)
	{
		// The same values go to every vegetation system in the manager's list.
		foreach (VegetationSystemPro vegSys in VegetationStudioManager.Instance.VegetationSystemList) {
			vegSys.VegetationSettings.PlantDistance = vegetationDist;
			vegSys.VegetationSettings.AdditionalTreeMeshDistance = treeDist;
			vegSys.VegetationSettings.AdditionalBillboardDistance = billboardDist;
		}
	}

	/// <summary>
	/// Updates the density of vegetation in the current vegetation system
	/// </summary>
	/// <param name="vd">new density object</param>
	public void UpdateVegetationDensity(VegetationSetting.VegetationDensity vd)
	{
		UpdateVegetationDensity(vd.treeDensity, vd.plantDensity, vd.grassDensity);
	}

	/// <summary>
	/// Updates the density of vegetation in the current vegetation system
	/// </summary>
	/// <param name="treeDens">trees density</param>
	/// <param name="plantDens">plants density</param>
	/// <param name="grassDens">grass density</param>
	public void UpdateVegetationDensity (float treeDens, float plantDens, float grassDens)
	{
		foreach (VegetationSystemPro vegSys in VegetationStudioManager.Instance.VegetationSystemList) {
			vegSys.VegetationSettings.TreeDensity = treeDens;
			vegSys.VegetationSettings.PlantDensity = plantDens;
			vegSys.VegetationSettings.GrassDensity = grassDens;
		}
	}

	void OnLoad(UnityEngine.Object[] objects)
	{
		// Marks the service ready; the loaded objects are not inspected.
		FinalizeInitialization();
	}


	public void OnExerciseEndInScene ()
	{
		// Only clears readiness; subscriptions stay until FinalizeInScene.
		IsServiceReady = false;
	}
}
