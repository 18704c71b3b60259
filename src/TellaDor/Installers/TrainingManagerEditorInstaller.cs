using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RouteCreator;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.AWSCamera;
using TellaDor.Services.Orchestrator.Plugins;
using TellaDor.Services.TrainingManager;
using TrainingManager;
using TrainingManager.Signals;
using UnityEngine;
using Zenject;

namespace TellaDor.Installers
{
    /// <summary>
    /// Binds the Training Manager editor's scene: it opens the exercise given as "TMFilePath" (a
    /// new one when the file does not exist yet) and binds the editor scene service with its
    /// camera, menus, item and route creators, and the circuit line and free route editors with
    /// the options panels of their nodes.
    /// </summary>
    public static class TrainingManagerEditorInstaller
    {
        private const string MenuPrefab = "TrainingManager/TrainingManagerEditorMenu";

        public static readonly List<Type> Plugins = OrchestratorPluginsConfigurations.TrainingManagerConfiguration;

        /// <summary>
        /// The Training Manager services, with the editor's scene service in place of the one
        /// that plays the exercise.
        /// </summary>
        public static List<Type> Services(List<Type> trainingManagerServices)
        {
            return trainingManagerServices.Select(s => s == typeof(ITrainingManagerSceneService) ? typeof(ITrainingManagerEditorSceneService) : s).ToList();
        }

        public static void Install(DiContainer container, List<Param> parameters)
        {
            var file = parameters.FirstOrDefault(p => p.key == "TMFilePath");
            var path = file != null ? file.value : Path.Combine(TrainingManagerEditorGlobalService.SystemExercisePath(), "NewExercise", "NewExercise.tm");
            container.Resolve<TrainingManagerEditorGlobalService>().LoadExerciseTemplate(path);

            container.DeclareSignal<Camera2DModeSignal>();
            container.DeclareSignal<Camera3DModeSignal>();
            container.DeclareSignal<CameraOrthoModeSignal>();
            container.DeclareSignal<CameraSliderZoom>();
            container.DeclareSignal<CameraEnableMovement>();
            container.BindInterfacesAndSelfTo<TrainingManagerEditorCameraService>().AsSingle();
            container.BindIFactory<LogicCameraSetting, CamParams, ILogicCamera>().FromComponentInNewPrefabResource("Cameras/TMEditorCamera");
            container.Bind<IInputMapService>().To<InputMapService>().AsSingle();
            container.Bind<IRegistryService>().To<RegistryService>().AsSingle();
            container.BindInterfacesAndSelfTo<TrainingManagerEditorSceneService>().FromComponentInNewPrefabResource("TrainingManager/TrainingManagerEditorSceneService").AsSingle();
            container.Bind<TMRuntimeMenu>().FromComponentInNewPrefabResource(MenuPrefab).AsSingle();
            container.Bind<TMRuntimeDialog>().FromComponentInNewPrefabResource(MenuPrefab).AsSingle();
            container.Bind<TMDialogManager>().FromComponentInNewPrefabResource(MenuPrefab).AsSingle();
            container.Bind<global::TrainingManager.UI.TMConfigMenu>().FromComponentInNewPrefabResource(MenuPrefab).AsSingle();
            container.Bind<AddItemController>().FromComponentInNewPrefabResource(MenuPrefab).AsSingle();
            container.BindInterfacesAndSelfTo<TMInputToEntitiesManager>().FromNewComponentOnNewGameObject().AsSingle();
            container.BindInterfacesAndSelfTo<TrainingManagerEditorFreeRouteManager>().FromNewComponentOnNewGameObject().AsSingle();
            container.BindInterfacesAndSelfTo<TrainingManagerEditorCircuitLinesManager>().FromNewComponentOnNewGameObject().AsSingle();
            container.BindFactory<FreeRouteController, FreeRouteController.FreeRouteFactory>();
            container.BindFactory<CircuitLineController, CircuitLineController.LineControllerFactory>();
            container.BindFactory<CircuitLineRenderer, CircuitLineRenderer.CircuitLineRendererFactory>().FromComponentInNewPrefabResource("Prefabs/CircuitLineRenderer");
            container.BindFactory<FreeRouteLineRenderer, FreeRouteLineRenderer.FreeRouteLineRendererFactory>().FromComponentInNewPrefabResource("Prefabs/FreeRouteLineRenderer");
            container.BindFactory<DistanceToNextNodeCanvas, DistanceToNextNodeCanvas.DistanceToNextNodeCanvasFactory>().FromComponentInNewPrefabResource("RouteCreator/DistanceToNextNodeCanvas");
            HoldFreeRouteCharacters(container);
            container.BindFactory<EditFreeRoutesCanvas, EditFreeRoutesCanvas.EditFreeRouteCanvasFactory>().FromComponentInNewPrefabResource("RouteCreator/EditFreeRoutesCanvas");
            container.BindFactory<EditCircuitLinesCanvas, EditCircuitLinesCanvas.EditCircuitLinesCanvasFactory>().FromComponentInNewPrefabResource("RouteCreator/EditCircuitLinesCanvas");
        }

        /// <summary>
        /// The bundle service holds every character a free route can carry from the editor's start,
        /// so a route drawn or given another character has it at once.
        /// </summary>
        private static void HoldFreeRouteCharacters(DiContainer container)
        {
            var bundles = container.Resolve<IBundleService>();
            foreach (var character in container.Resolve<FreeRoutesInstaller.FreeRouteSettings>().characterOptions.Values)
            {
                bundles.LoadAsset(StringUtils.ToBundlePrefabString(character.Item1), asset => { });
            }
        }
    }
}
