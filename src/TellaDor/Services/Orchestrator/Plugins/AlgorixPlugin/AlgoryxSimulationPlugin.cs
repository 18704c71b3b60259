/*
 * Sets up the AGX physics simulation for the orchestrator, but only when the product model enables
 * Algoryx. Otherwise Initialize reports completion at once, creates nothing, and IsEnabled stays
 * false. When enabled, it applies the configured fixed and maximum time steps to Unity, reuses or
 * instantiates the Simulation object, and passes the fleet service's license to the license
 * manager before checking it. It then creates two helper managers on new game objects, and outside
 * simulation mode it turns off automatic stepping. Dispose destroys the simulation's game object
 * and both manager components, then raises OnPluginDisposed.
 */
using AGXUnity;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.SimulatorModes;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins.AlgorixPlugin
{
    public class AlgoryxSimulationPlugin : IOrchestratorPlugin, IAlgorixEnablerPlugin
    {
        /// <summary>
        /// True only after Initialize has assigned a simulation; in the disabled path and before
        /// Initialize it is false.
        /// </summary>
        public bool IsEnabled => this.AGXSimulation != null;
        public Simulation AGXSimulation { get; private set; }

        private IConfiguration _configuration;
        private ScriptAssetManager _scriptAssetManager;
        private CollisionGroupsManager _collisionGroupManager;

        private ISimulatorModes _simulatorMode;
        private ISimFleetService _simfleet;


        public event OrchestratorPluginEvent OnPluginInitialized;
        public event OrchestratorPluginEvent OnPluginDisposed;
        public event OrchestratorPluginErrorEvent OnPluginError;

        /// <summary>
        /// Zenject calls this before Initialize, which reads _configuration, _simulatorMode and
        /// _simfleet, so it must have run first.
        /// </summary>
        [Inject]
        private void Construct(IConfiguration configuration, ISimulatorModes simulatorModes,ISimFleetService simFleet)
        {
            this._configuration = configuration;
            this._simulatorMode = simulatorModes;
            _simfleet = simFleet;
        }

        public void Initialize(IHUDMessage progressMessage)
        {

            progressMessage.message = "Initializing Algoryx plugin";

            // Completion is still raised when Algoryx is disabled, so the orchestrator can
            // continue with the next plugin.
            if (!this._configuration.ProductModel.EnableAlgoryx)
            {
                this.OnPluginInitialized?.Invoke(this);
                return;
            }

            // Both time steps come from configuration keys and are applied before the simulation
            // object exists.
            Time.fixedDeltaTime =_configuration.GetFloatValue( "Configuration_FixedTimeStep" );
            Time.maximumDeltaTime =_configuration.GetFloatValue( "Configuration_MaximumAllowedTimeStep" );

            // An already registered Simulation instance is reused; otherwise the
            // "AGXUnity.Simulation" resource is loaded and instantiated.
            this.AGXSimulation = UniqueGameObject<Simulation>.HasInstance ? UniqueGameObject<Simulation>.Instance : GameObject.Instantiate(Resources.Load<Simulation>("AGXUnity.Simulation"));
            var licenceManager = this.AGXSimulation.GetComponent<AGXLicenseManager>();
            // The license must be initialized with the fleet service's value before CheckLicense
            // runs.
            licenceManager.Initialize(_simfleet.AGXLicense);
            licenceManager.CheckLicense();

            // The object name is the namespace plus "." plus the type name, or only the type name
            // for a type in the global namespace.
            var signSettingsNamespace = typeof(ScriptAssetManager).Namespace != null ? typeof(ScriptAssetManager).Namespace + "." : string.Empty;
            var signSettingsName = signSettingsNamespace + nameof(ScriptAssetManager);
            this._scriptAssetManager = new GameObject(signSettingsName).AddComponent<ScriptAssetManager>();
            this._scriptAssetManager.transform.hideFlags = HideFlags.NotEditable;


            var collisionGroupNamespace = typeof(CollisionGroupsManager).Namespace != null ? typeof(CollisionGroupsManager).Namespace + "." : string.Empty;
            var collisionGroupName = collisionGroupNamespace + nameof(CollisionGroupsManager);
            this._collisionGroupManager = new GameObject(collisionGroupName).AddComponent<CollisionGroupsManager>();
            this._collisionGroupManager.transform.hideFlags = HideFlags.NotEditable;

            // In any mode other than simulation, the simulation is not stepped automatically and
            // does not show its error GUI.
            if (!this._simulatorMode.IsSimulationMode())
            {
                var simulation = this.AGXSimulation.GetInitialized<Simulation>();
                simulation.AutoSteppingMode = Simulation.AutoSteppingModes.Disabled;
                simulation.ShowGuiOnError = false;
            }

            this.OnPluginInitialized?.Invoke(this);
        }

        public void Dispose()
        {
            if (this.AGXSimulation != null)
                GameObject.Destroy(this.AGXSimulation.gameObject);

            if (this._scriptAssetManager != null)
                GameObject.Destroy(this._scriptAssetManager);

            if (this._collisionGroupManager != null)
                GameObject.Destroy(this._collisionGroupManager);

            this.OnPluginDisposed?.Invoke(this);
        }
    }
}
