/*
 * Training-manager step that, on scene initialization, spawns one dynamic pallet per pallet entry
 * in the exercise template. Each pallet type maps to an object name for the scene objects service,
 * which calls back once the object exists. The callback stores the pallet in the scene service by
 * name, adds and injects a SmartPallet, ensures the Pallet tag, loads the entry's scripts and
 * registers it with TmService.
 */
using System;
using AGXUnity;
using MojoSharp.SmartObjects;
using TellaDor;
using TellaDor.Preloader;
using TellaDor.SceneLoaderSingleton;
using TellaDor.Services.TrainingManager;
using Tellador.DynamicObject.AGX;
using Tellador.DynamicObject.Safety;
using Tellador.DynamicObject.Services;
using TellaDor.Tagging;
using TellaDor.Triggers;
using TellaDorAPI;
using TellaDorAPI.UserInterface;
using TrainingManager;
using UnityEngine;
using Zenject;
using Task = System.Threading.Tasks.Task;


public class PalletTMStep : BaseTrainingManagerStep {

    [InjectOptional] private readonly ISceneObjectsService sceneObjectsService;
	[Inject] private DiContainer _container;

    [InjectOptional] private readonly TrainingManagerSceneService tmSceneService;

	public override void FinalizeInScene() {

	}

	public override void Update() {
	}

	public override void InitializeInScene(IExerciseConfiguration exerciseConfiguration) {
	    CreatePallets(exerciseConfiguration);
	}

    private void CreatePallets(IExerciseConfiguration exerciseConfiguration) {
        foreach (TMPallet tmPallet in exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.Pallets) {
            CreatePallet(tmPallet);
        }
    }

    private void CreatePallet(TMPallet pallet) {
        var position = pallet.Position;
        var angle = Quaternion.Euler(pallet.Angle);
        var palletName = GetObjectName((TMPalletController.PalletType)pallet.Type);
        // Spawning goes through a callback; the lambda captures the template entry so it can be
        // paired with the created object. Without an injected sceneObjectsService, no pallet is
        // created.
        sceneObjectsService?.CreateDynamicObject(palletName, position, angle, palletCreated => OnPalletSpawned(pallet, palletCreated));
    }

    private void OnPalletSpawned(TMPallet tmPallet, GameObject obj) {
        SmartObject smartPallet = null;
        try {
            var pallet = (Component)obj.GetComponentInChildren<PalletSet>();
            var palletObj = pallet.gameObject;

            // PalletSet is searched in children, so the stored object may be a child rather than
            // the spawned root; an existing entry with the same Name is overwritten.
            if (ObjectUtil.IsNotNull(palletObj) && tmSceneService != null) {
                tmSceneService.SceneTMPallets[tmPallet.Name] = palletObj;
            }

            smartPallet = pallet.gameObject.AddComponent<SmartPallet>();

            var mt = obj.GetComponentInChildren<MultiTag>();
            if (MultiTagUtils.HasTag(mt.gameObject, Tags.Pallet) == false) {
                mt.AddTag(Tags.Pallet);
            }
        } catch (Exception e) {
            Debug.LogError("PalletSet or Multitag component missing in gameObject: " + obj.name + " \n" + e);
            if (smartPallet == null) {
                return;
            }
        }

        // A component added with AddComponent gets no injection by itself, so it is injected here
        // before scripts load and it is registered.
        _container.Inject(smartPallet);

        LoadScripts(smartPallet, tmPallet.Scripts);

        TmService.AddSmartObject(smartPallet);
    }

    /// <summary>
    /// Unlisted type values fall back to the same name as SPLIT_8BOXES.
    /// </summary>
    private string GetObjectName(TMPalletController.PalletType type) {
        switch (type) {
            case TMPalletController.PalletType.SPLIT_8BOXES: return "Pallet Of Packages (Splitted) 8 Boxes";
            case TMPalletController.PalletType.NORMAL_BARRELS: return "Pallet Of Barrels (Normal Weight)";
            case TMPalletController.PalletType.HEAVY_BARRELS: return "Pallet Of Barrels (Heavy Weight)";
            case TMPalletController.PalletType.NORMAL_MERGEDBOXES: return "Pallet Of Packages (Merged) (Normal Weight)";
            case TMPalletController.PalletType.HEAVY_MERGEDBOXES: return "Pallet Of Packages (Merged) (Heavy Weight)";
            case TMPalletController.PalletType.TALL_WRAPPED: return "Pallet Of Packages Tall (Merged) (Heavy Weight) Wrapped";
            case TMPalletController.PalletType.TALL: return "Pallet Of Packages_Tall (Merged)";
            case TMPalletController.PalletType.TUBES: return "Pallet Of Tubes";
            case TMPalletController.PalletType.REEL: return "Reel_Pallet_PF";
            case TMPalletController.PalletType.EMPTY: return "Pallet Empty AGX";
            default: return "Pallet Of Packages (Splitted) 8 Boxes";
        }
    }
}
