/*
 * Three environment actions for PlayMaker. GetEnvironmentChange raises a bool flag when the
 * environment service reports a new configuration while the state is active.
 * GetWeatherLightsNeeded and GetWiperNeeded work out from the current weather whether beam lights
 * or wipers are needed, either once on entry or on every frame.
 */
using System.Linq;
using HutongGames.PlayMaker;
using TellaDor.Services.EnvironmentService;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("Environment")]
    [Tooltip("Get an environment change")]
    public class GetEnvironmentChange : FsmStateAction
    {
        IEnvironmentService environmentService;
        public FsmBool Change;

        [Inject]
        public void PostInject(IEnvironmentService environmentService)
        {
            this.environmentService = environmentService;
        }
        /// <summary>
        /// The handler is attached on entry and removed on exit, so Change can only be set while
        /// this state is active. The action never calls Finish.
        /// </summary>
        public override void OnEnter()
        {
            if (ObjectUtil.IsNotNull(environmentService))
                environmentService.OnEnvConfiguration += GetChanges;
        }

        public override void OnExit()
        {
            if (ObjectUtil.IsNotNull(environmentService))
                environmentService.OnEnvConfiguration -= GetChanges;
        }

        private void GetChanges(IEnvironmentConfiguration environmentConfiguration)
        {
            // This only ever sets the flag to true; nothing here clears it, so it stays true until
            // something else resets it.
            Change.Value = true;
        }
    }

    [ActionCategory("Environment")]
    [Tooltip("Get if the beam lights are needed")]
    public class GetWeatherLightsNeeded : FsmStateAction
    {
        IEnvironmentService environmentService;
        public FsmBool LightsNeeded;
        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        [Inject]
        public void PostInject(IEnvironmentService environmentService)
        {
            this.environmentService = environmentService;
        }

        public override void OnEnter()
        {
            GetWeather();

            // With everyFrame off, the value is read once and the action finishes. With it on,
            // OnUpdate keeps reading it every frame.
            if (!everyFrame)
                Finish();
        }

        public override void OnUpdate()
        {
            GetWeather();
        }

        void GetWeather()
        {
            // If the service is missing or not ready, LightsNeeded keeps its last value. The
            // result is true for rain, snow or hail, or when any fog modifier is applied.
            if (ObjectUtil.IsNotNull(environmentService) && environmentService.IsServiceReady)
                LightsNeeded.Value = environmentService.EnvironmentConfig.CurrentWeather == EnvironmentParams.TWeather.RAINY
                                    || environmentService.EnvironmentConfig.CurrentWeather == EnvironmentParams.TWeather.SNOW
                                    || environmentService.EnvironmentConfig.CurrentWeather == EnvironmentParams.TWeather.HAIL
                                    || environmentService.EnvironmentConfig.ModifiersApplied.Any(p => p is FogModifier);
        }
    }

    [ActionCategoryAttribute("Environment")]
    [Tooltip("Get if the wiper washers are needed")]
    public class GetWiperNeeded : FsmStateAction
    {
        IEnvironmentService environmentService;
        global::Perception.IVehiclePerceptionController vehiclePerception;
        VehicleDynamics.IVehicleService vehicleService;
        public FsmBool WiperNeeded;
        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        [Inject]
        public void PostInject(IEnvironmentService environmentService,
                               VehicleDynamics.IVehicleService vehicleService)
        {
            this.environmentService = environmentService;
            this.vehicleService = vehicleService;
            // The perception controller is taken once, from the main vehicle at injection time,
            // and reused by every later read.
            vehiclePerception = vehicleService.MainVehicle.PerceptionController;
        }

        public override void OnEnter()
        {
            GetWeather();

            if (!everyFrame)
                Finish();
        }

        public override void OnUpdate()
        {
            GetWeather();
        }

        void GetWeather()
        {
            // The conditional operator binds more loosely than ||, so rain, snow or hail gives the
            // opposite of IsRoofed, and any other weather gives false. Fog does not count here,
            // unlike for the lights.
            if (ObjectUtil.IsNotNull(environmentService) && environmentService.IsServiceReady)
                WiperNeeded.Value = environmentService.EnvironmentConfig.CurrentWeather == EnvironmentParams.TWeather.RAINY
                                || environmentService.EnvironmentConfig.CurrentWeather == EnvironmentParams.TWeather.SNOW
                                || environmentService.EnvironmentConfig.CurrentWeather == EnvironmentParams.TWeather.HAIL
                                ? !vehiclePerception.IsRoofed : false;
        }
    }
}
