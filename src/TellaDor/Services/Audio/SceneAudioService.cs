/*
 * Keeps the scene's audio managers and drives their lifecycle. InitializeInScene marks the service
 * ready and waits for the orchestrator's load-complete event; then vehicle sound objects are
 * created, every BaseAudioManager in the scene is collected, and all are initialized. Managers
 * that register later through RegisterManager are initialized at once, and OnExerciseEndInScene
 * finishes them all and stops every sound.
 */
using System.Collections.Generic;
using TellaDor.Services.Audio.Managers;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio {
    public class SceneAudioService : MonoService, ISceneAudioService {
        [Inject] private IGlobalAudioService globalAudioService;
        [Inject] private IVehicleService vehicleService;
        [Inject] private IFactory<GameObject[], GameObject, bool> logicVehicleSounds;
        [Inject] private IOrchestrator orchestrator;

        private List<ISceneAudioManager> managers = new List<ISceneAudioManager>();
        private bool managersInitialized;
        
        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;
    
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration) {

            // A second instance reports a failure through OnServiceFailed and never becomes ready
            // or subscribes to load completion.
            if (CheckInstance()) {
                if (ObjectUtil.IsNotNull(OnServiceFailed)) {
                    OnServiceFailed(this, (int)ExceptionCodes.EXER_012_GeneralExceptionCode, (int)ExceptionLevel.ERROR, string.Format("Service {0} has been instanced twice", ServiceName));
                }

                return;
            }

            orchestrator.OnLoadComplete += FinishInitialization;
        
            IsServiceReady = true;
        
            if (ObjectUtil.IsNotNull(OnServiceReady)) {
                OnServiceReady(this);
            }
        }

        private void FinishInitialization() {
            if (ObjectUtil.IsNotNull(vehicleService.StaticInfo.VehicleSounds)) {
                if (vehicleService.StaticInfo.VehicleSounds.AudioManagers != null) {
                    // Both sets of objects are created under this object; the audio pieces only
                    // when the global service has a bank loaded.
                    logicVehicleSounds.Create(vehicleService.StaticInfo.VehicleSounds.AudioManagers, gameObject);
                }
            
                if (globalAudioService.IsBankLoaded()) {
                    logicVehicleSounds.Create(vehicleService.StaticInfo.VehicleSounds.audioPieces, gameObject);
                }
            }

            LoadManagers();
            InitManagers();
        }
    
        public void FinalizeInScene() {
            managers.Clear();
            managers = null;
        }

        public void OnExerciseEndInScene() {
            IsServiceReady = false;

            FinalizeManagers();
        }

        public void RegisterManager(BaseAudioManager manager) {
            // A manager that registers before loading completes is only added here; InitManagers
            // initializes it later with the rest.
            if (!managers.Contains(manager)) {
                managers.Add(manager);
                //Managers registered after initialization are initialized right away
                if (managersInitialized) {
                    manager.Init();
                }
            }
        }
    
        private void LoadManagers() {
            // Managers that already registered from Start are skipped here, so each one is
            // added and initialized once.
            foreach (BaseAudioManager manager in FindObjectsOfType<BaseAudioManager>()) {
                if (!managers.Contains(manager)) {
                    managers.Add(manager);
                }
            }
        }

        private void InitManagers() {
            // Every entry was added by RegisterManager or LoadManagers, and both take
            // BaseAudioManager, so the cast holds.
            foreach (ISceneAudioManager manager in managers) {
                ((BaseAudioManager)manager).Init();
            }
        
            managersInitialized = true;
        }

        private void FinalizeManagers() {
            foreach (ISceneAudioManager manager in managers) {
                ((BaseAudioManager)manager).Finish();
            }

            // Finishing the managers stops only the sounds they tracked; this stops anything else
            // still playing in the engine.
            globalAudioService.StopAll();
        }
    }
}
