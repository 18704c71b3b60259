/*
 * Instantiates the "ExerciseFSM" prefab resource through the Zenject container, so its components
 * get their dependencies injected, and reports completion synchronously. Dispose destroys that
 * object and clears the reference, so a second Dispose only raises the disposed event.
 */
using UnityEngine;
using Zenject;
using TellaDor.HUD;

namespace TellaDor.Services.Orchestrator.Plugins
{

    public class ExerciseInstantiatorPlugin : BaseOrchestratorPlugin, IExerciseInstantiatorPlugin
    {
        private const string DefaultFsmName = "ExerciseFSM";

        [Inject]
        private IExerciseConfigurationPlugin _exercieConfigurationPlugin;

        [Inject]
        private DiContainer _container;

        private GameObject exerciseFsmGameObject;


        public override void Initialize(IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);
            
            this.exerciseFsmGameObject = this._container.InstantiatePrefabResource(DefaultFsmName);


            this.Initialized();
        }

        public override void Dispose()
        {
            if (this.exerciseFsmGameObject != null)
            {
                GameObject.Destroy(this.exerciseFsmGameObject);
            }
            this.exerciseFsmGameObject = null;
           
            
            this.Disposed();
        }
    }
}
