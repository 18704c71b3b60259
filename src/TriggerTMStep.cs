/*
 * Creates one scene object per exercise trigger from the trigger prefab. Each object is placed,
 * rotated and given a box collider sized from the stored data, then its scripts are loaded, its
 * halo is set and its SmartObject is registered with TmService. Each object is activated or
 * deactivated last, according to the trigger's Enabled flag.
 */
using MojoSharp.SmartObjects;
using TellaDor;
using TellaDor.Services;
using UnityEngine;
using Zenject;
using TrainingManager;

public class TriggerTMStep: BaseTrainingManagerStep
{
    #region VARIABLES

    [Inject] private IGameObjectCreationService goCreationService;

    #endregion

    #region INITIALIZING
    public override void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        CreateTriggers(exerciseConfiguration);
        
    }

    public override void Update()
    {
    }

    public override void FinalizeInScene()
    {
    }

    private void CreateTriggers(IExerciseConfiguration exerciseConfiguration)
    {
        foreach (TMTrigger trigger in exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.Triggers)
        {
            GameObject go = goCreationService.Create(TmService.Prefabs.TriggerPrefab);
            go.name = trigger.Name;
            go.transform.position = trigger.Position;
            go.transform.eulerAngles = trigger.Angle;

            // The prefab must provide a BoxCollider and a SmartObject that is a SmartTrigger; the
            // collider and the halo use the same trigger size.
            BoxCollider col = go.GetComponent<BoxCollider>();
            col.size = trigger.Size;

            SmartObject smartTrigger = go.GetComponent<SmartObject>();
            LoadScripts(smartTrigger, trigger.Scripts, null);

            (smartTrigger as SmartTrigger).SetHalo(trigger.HaloType, trigger.Size, Vector3.zero, trigger.Visible);

            TmService.AddSmartObject(smartTrigger);

            // Enabling is done after registration, so disabled triggers are still registered with
            // TmService.
            go.SetActive(trigger.Enabled);
        }
    }
    #endregion
}
