/*
 * Initializes scene services one after another in the order of the injected "initializationOrder"
 * type list. LoadServicesMap maps each listed interface to a service implementing it.
 * InitNextService advances an index, starts that service and waits for its ready or failed event;
 * after a ready event and a DoDelay it moves on until the list ends. A missing service or a
 * failure reports error group 4. FinalizeInScene and FinalizeInExercise walk the order in reverse,
 * and Reboot reboots the rebootable services in forward order.
 */
using TellaDor.HUD;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class ServicesLoaderPlugin : BaseOrchestratorPlugin, IServicesLoaderPlugin, IRebootable
    {
        [Zenject.Inject]
        private List<ISceneService> sceneServices;

        [Zenject.Inject]
        private IExerciseConfigurationPlugin configurationPlugin;


        [Zenject.Inject(Id ="initializationOrder")]
        private List<Type> initializationOrder;


        /// <summary>
        /// Keys are interfaces present in initializationOrder, each mapped to the first service
        /// found implementing it.
        /// </summary>
        private Dictionary<Type, ISceneService> servicesMap = new Dictionary<Type, ISceneService>();

        /// <summary>
        /// Starts at -1 so the first pre-increment in InitNextService selects index 0.
        /// </summary>
        private int currentLoadingServiceIndex = -1;
        private const string LOG_CAT = "SMKServicesLoader";
        public override void Initialize(IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);
            LoadServicesMap(sceneServices);
            this.InitNextService();
        }

        private void LoadServicesMap(List<ISceneService> sceneServices)
        {
            foreach (var scnService in sceneServices)
            {
                foreach (var interf in scnService.GetType().GetInterfaces())
                {

                    // If two services both implement a listed interface, only the one earlier in
                    // sceneServices is mapped; the ContainsKey check skips the other.
                    if (this.initializationOrder.Contains(interf) && !servicesMap.ContainsKey(interf))
                    {
                        this.Log("Map [" + interf + "] -> [" + scnService + "]");
                        servicesMap.Add(interf, scnService);
                    }
                }
            }
        }


        private void InitNextService()
        {
            ISceneService service;
            // The index is pre-incremented, so it points at the current type even when that type
            // has no service.
            if (this.servicesMap.TryGetValue(this.initializationOrder[++this.currentLoadingServiceIndex], out service) && service != null)
            {
                this.PrintProgress(service.GetType().ToString());
                service.OnServiceReady += this.OnServiceReady;
                service.OnServiceFailed += this.OnServiceFailed;
                service.InitializeInScene(configurationPlugin.ExerciseConfiguration);
            }
            else
            {
                // When TryGetValue misses, service is left null, so the message names the index,
                // for example "Service 2 is null".
                string reason = service == null ? string.Format("Service {0} is null", currentLoadingServiceIndex) : string.Format("Service [{0}] not found", this.initializationOrder[currentLoadingServiceIndex]);
                this.Failed(4, reason);
            }

        }

        private void OnServiceReady(IService service)
        {
            // For example, index 2 with five mapped services logs "(3/5)".
            this.Log(string.Format("Service:[{0}] initialization completed in Scene ({1}/{2})", service.GetType(), currentLoadingServiceIndex + 1, this.servicesMap.Count));
            // Both handlers are removed before continuing, so a later event from this service
            // cannot advance the sequence again.
            service.OnServiceReady -= this.OnServiceReady;
            service.OnServiceFailed -= this.OnServiceFailed;
            this.DoDelay("Loaded: " + service.GetType(), ContinueInitialization);

        }

        private void ContinueInitialization()
        {
            // Done once the current index is the last one; with 4 listed types, index 3 gives 3 +
            // 1 >= 4.
            if (this.Finished())
                this.Initialized();
            else
                InitNextService();
        }

        private void OnServiceFailed(IService service, int groupcode, int errorcode, string reason)
        {
            service.OnServiceReady -= this.OnServiceReady;
            service.OnServiceFailed -= this.OnServiceFailed;
            this.Failed(4, reason);
        }

        private bool Finished()
        {
            return this.currentLoadingServiceIndex + 1 >= this.initializationOrder.Count;
        }

        public override void Dispose()
        {
            this.servicesMap.Clear();
            this.servicesMap = null;
            this.sceneServices.Clear();
            this.sceneServices = null;
            this.Disposed();
        }

        public void FinalizeInScene()
        {
            ISceneService service;

            // Walks the order in reverse, so services finalize opposite to their startup order;
            // types without a mapped service are skipped.
            for (int i = this.initializationOrder.Count - 1; i >= 0; i--)
            {
                if (this.servicesMap.TryGetValue(this.initializationOrder[i], out service))
                {
                    UnityEngine.Debug.Log("SMKServicesLoaderGo to FinalizeInScene: " + service.ServiceName + "( " + i + " )");
                    service.FinalizeInScene();
                }
            }
        }

        public void FinalizeInExercise()
        {
            ISceneService service;

            for (int i = this.initializationOrder.Count - 1; i >= 0; i--)
            {
                if (this.servicesMap.TryGetValue(this.initializationOrder[i], out service))
                {
                    service.OnExerciseEndInScene();
                }
            }
        }

        public IEnumerator Reboot()
        {
            
            // Keeps the mapped services that implement IRebootable and sorts them by their
            // position in initializationOrder using ComparerBySortedArray.
            var services = this.servicesMap.Where(element => this.initializationOrder.Contains(element.Key))
                .Where(element => element.Value is IRebootable)
                .OrderBy(element => element.Key, new ComparerBySortedArray<Type>(this.initializationOrder))
                .Select(element => element.Value as IRebootable);
            foreach (var service in services)
            {
                // Each service's Reboot enumerator is yielded in turn, in startup order.
                yield return service.Reboot();
            }
        }
    }
}
