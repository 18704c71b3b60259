/*
 * Drives a vehicle's dust particle system from its speed, emitting only on gravel scenery in sunny
 * daytime. Zenject injection subscribes the component to the orchestrator. InitializeInScene then
 * finds the car components and the dust clone, removes the component when the graphics or the
 * scenery do not qualify, and starts listening for environment changes. Those changes set the flag
 * that Update checks each frame, and FinalizeInExercise removes the listener.
 */
using UnityEngine;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.SceneryService;
using TellaDor.Configuration;

/// <summary>
/// Class associated to traffic prefab for emitting particles associated with vehicle body and speed (wind, dust...)
/// </summary>
public class TrafficParticleEmmiter : MonoBehaviour, IInitializeInScene, IFinalizeInExercise
{
    #region attributes

    IEnvironmentService _environmentService;
    ITrafficService _trafficService;
    IConfiguration _configuration;
    ParticleSystem _dustCloud;
    JALTALORTrafficAI _trafficAI;
    JALTALORTrafficSimpleCar _simplecar;
    ParticleSystem.EmissionModule emitter;
    float _initialSpeed;
    bool _emissionAuthorized = false;    
    ParticleSystem.EmissionModule _emitter;
    #endregion

    #region IResolver

    /// <summary>
    /// Called by Zenject injection; the subscription made here is what later leads to
    /// InitializeInScene and FinalizeInExercise.
    /// </summary>
    [Zenject.Inject]
    void Resolve(IOrchestrator orchestrator, IEnvironmentService environmentService, IConfiguration configuration)
    {
        SubscribeToFlow(orchestrator);
        _environmentService = environmentService;
        _configuration = configuration;
    }
    #endregion

    #region Suscribe to FlowScript Events

    public void SubscribeToFlow(IOrchestrator orchestrator)
    {
        orchestrator.SubscribeInitializeInScene(this);
        orchestrator.SubscribeFinalizeInExercise(this);
    }    

    #endregion

    #region IInitializable implementation

    public void InitializeInScene()
    {
        // Unity's overloaded equality reports a destroyed component as null, so a component
        // removed before the scene starts does nothing here.
        if (this == null)
            return;

        RetrieveCarComponents();
        CheckFloor();
        _environmentService.OnEnvConfiguration += OnEnvironmentConfiguration;
    }

    public void FinalizeInExercise()
    {
        _environmentService.OnEnvConfiguration -= OnEnvironmentConfiguration;
    }

    /// <summary>
    /// Dust emission starts switched off, and the clone's constant start speed is kept as the base
    /// for speed scaling; without a graphics descriptor the component removes itself.
    /// </summary>
    void RetrieveCarComponents()
    {
        _simplecar = GetComponent<JALTALORTrafficSimpleCar>();
        _trafficAI = GetComponent<JALTALORTrafficAI>();
        JALTALORTrafficVehicleGraphicsDescriptor graphics = GetComponentInChildren<JALTALORTrafficVehicleGraphicsDescriptor>(true);
        if (graphics != null)
        {
            _dustCloud = graphics.DustParticleClone;
            if (ObjectUtil.IsNotNull(_dustCloud))
            {
                _dustCloud.gameObject.SetActive(true);
                _emitter = _dustCloud.emission;
                _emitter.enabled = false;
                _initialSpeed = _dustCloud.main.startSpeed.constant;
            }
        }
        else
        {
            Destroy(this);
        }
    }

    /// <summary>
    /// An empty ground list returns early, so only later environment events can authorize emission;
    /// a first ground other than Gravel removes the component; otherwise the current environment is
    /// applied at once.
    /// </summary>
    void CheckFloor()
    {
        var scenerySetting = _configuration.GetSetting<BasicScenerySetting>();
        if (scenerySetting.allowedGrounds.Length == 0) return;

        if (scenerySetting.allowedGrounds[0].name != "Gravel")
        {
            Destroy(this);
            return;
        }
        OnEnvironmentConfiguration(_environmentService.EnvironmentConfig);
    }
        
    #endregion                    

    #region unity methods    

     public void Initialize()
    {
        this.enabled = true;
    }

    private void Update()
    {
        if (!_emissionAuthorized || ObjectUtil.IsNull(_dustCloud)) return;

        // At a speed of 5 or below, emission is switched off.
        if (_trafficAI.CarSpeed > 5)
        {
            var velocity = _dustCloud.main.startSpeed;
            // Start speed scales with speed relative to maxSpeed: a base of 2 at a speed of 30
            // with a maxSpeed of 60 gives 1. MainModule and EmissionModule are structs that write
            // through to the particle system, so setting them on copies takes effect.
            velocity.constant = _initialSpeed * _trafficAI.CarSpeed / _simplecar.maxSpeed;
            var main = _dustCloud.main;
            main.startSpeed = velocity;
            _emitter.enabled = true;
        }
        else
        {
            _emitter.enabled = false;
        }
    }
    
    void OnEnvironmentConfiguration(IEnvironmentConfiguration environmentConfiguration)
    {        
        // Only DAY together with SUNNY authorizes emission; any other combination also switches
        // the emitter off at once instead of waiting for Update.
        if (environmentConfiguration.CurrentDaytime == EnvironmentParams.TDaytime.DAY && environmentConfiguration.CurrentWeather == EnvironmentParams.TWeather.SUNNY)
        {
            _emissionAuthorized = true;
        }
        else
        {
            _emissionAuthorized = false;
            if (ObjectUtil.IsNotNull(_dustCloud))
                _emitter.enabled = false;
        }
    }
    #endregion
}
