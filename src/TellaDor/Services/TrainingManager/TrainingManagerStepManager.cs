/*
 * Creates, injects, initializes and updates the training manager steps for one exercise. Init must
 * run before Update, FinalizeInScene or GetStep, since the step table exists only after it. The
 * component stays disabled until then, so Unity does not call Update early.
 */
using Zenject;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MojoSharp.Utils;
using RouteCreator;

namespace TellaDor.Services.TrainingManager
{
    public class TrainingManagerStepManager : MonoBehaviour, ITrainingManagerStepManager
    {
        [Inject] private DiContainer container;
        [SerializeField] private RouteCreatorManager routeCreatorManager;
        
        private Dictionary<Type, BaseTrainingManagerStep> steps;
        
        public void Awake()
        {
            //No debe ejcutar actualizaciones antes de haber sido inicializada
            enabled = false;
        }

        /// <summary>
        /// Every subclass found by reflection is created with Activator.CreateInstance, so each
        /// needs a parameterless constructor. ShouldAddStep runs before injection and can use only
        /// the configuration. Steps are keyed by concrete type, so each type appears at most once.
        /// </summary>
        public void Init(IExerciseConfiguration exerciseConfiguration)
        {
            //Carga el listado de steps disponibles
            steps =  ReflectionUtils.GetSubTypesOfType(typeof(BaseTrainingManagerStep))
                .Select(type => System.Activator.CreateInstance(type) as BaseTrainingManagerStep)
                .Where(step => step.ShouldAddStep(exerciseConfiguration))
                .OrderBy(step => step.GetOrder())
                .ToDictionary(obj => obj.GetType(), obj => obj);

            //Inyectar dependencias
            foreach(BaseTrainingManagerStep step in steps.Values)
            {
                // All steps are injected before any is initialized, so InitializeInScene can rely
                // on injected services.
                container.Inject(step);
            }

            //Inicializar steps
            foreach(BaseTrainingManagerStep step in steps.Values)
            {
                step.InitializeInScene(exerciseConfiguration);
            }

            enabled = true;
        }

        public void Update()
        {
            foreach(BaseTrainingManagerStep step in steps.Values)
            {
                step.Update();
            }
        }

        public void FinalizeInScene()
        {
            foreach (BaseTrainingManagerStep step in steps.Values)
            {
                step.FinalizeInScene();
            }
        }

        public T GetStep<T>() where T : BaseTrainingManagerStep
        {
            BaseTrainingManagerStep result;
            // Lookup is by exact type, so asking for a base class of a registered step returns
            // null.
            if(steps.TryGetValue(typeof(T), out result))
            {
                return (T)result;
            }

            return null;
        }

    }
}
