/*
 * Loads the scenes of the exercise's scenery additively, one at a time. Initialize prepares the
 * bundles, then builds a queue: every scene whose lowercased name contains neither "_oc" nor
 * "_lighting", followed by the first lighting scene. Each load subscribes to OnSceneryLoaded. The
 * handler unsubscribes and, through DoDelay, starts the next load. When the queue is empty,
 * FinishLoad frees memory and reports completion. Dispose unloads the scenery's loaded scenes and
 * their bundles, then all bundles.
 */
using TellaDor.HUD;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class ScenesLoaderPlugin : BaseOrchestratorPlugin, IScenesLoaderPlugin
    {
        [Inject]
        private IGlobalSceneryService _globalSceneryService;

        [Inject]
        private IBundleService bundleService;

        [Inject]
        private IContextService contextService;

        [Inject]
        private IExerciseConfigurationPlugin exercisePlugin;

        /// <summary>
        /// Holds the scene names not yet started; sceneToLoad is the one in flight and is used only
        /// for progress text.
        /// </summary>
        private Queue<string> sceneriesToLoad = new Queue<string>();
        private string sceneToLoad;
        private const string LightingSufix = "_lighting";
        private const string OcclusionSufix = "_oc";

        public override void Initialize(IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);
            this.bundleService.InitBundlesForScene();
            this.PrepareScenes();
            this.LoadScene();
        }

        public override void Dispose()
        {
            this.UnloadScenery();
            this.bundleService.UnloadBundles();
            this.Disposed();
        }

        private void PrepareScenes()
        {

            var scenery = this.GetScenery();
            this.sceneriesToLoad = new Queue<string>();

            var scenesToSearch = this.bundleService.GetLocalizatedScenes(scenery, this._globalSceneryService.LoadSceneFrom).ToList();

            foreach (var scene in scenesToSearch)
            {
                // For example, "City", "City_OC" and "City_Lighting" leave only "City" queued
                // here, because the test ignores case.
                if (!scene.ToLowerInvariant().Contains(ScenesLoaderPlugin.OcclusionSufix) && !scene.ToLowerInvariant().Contains(ScenesLoaderPlugin.LightingSufix))
                    this.sceneriesToLoad.Enqueue(scene);
            }

            // Only the first lighting scene is added, and it is queued last. The example above
            // yields the queue City, City_Lighting.
            if (scenesToSearch.Any(scn => scn.ToLowerInvariant().Contains(ScenesLoaderPlugin.LightingSufix)))
            {
                this.sceneriesToLoad.Enqueue(scenesToSearch.First(scn => scn.ToLowerInvariant().Contains(ScenesLoaderPlugin.LightingSufix)));

            }


            
        }

        /// <summary>
        /// With an empty queue nothing is loaded and completion is reported at once.
        /// </summary>
        private void LoadScene()
        {
            if (this.sceneriesToLoad.Count > 0)
            {
                // The handler is added for each load and removed in OnSceneLoaded, so each load
                // advances the queue once.
                this._globalSceneryService.OnSceneryLoaded += this.OnSceneLoaded;
                this.sceneToLoad = this.sceneriesToLoad.Dequeue();
                this.PrintProgress(this.sceneToLoad);
                this._globalSceneryService.LoadSceneAdditive(this.sceneToLoad);
            }
            else
                this.FinishLoad();
        }

        private void OnSceneLoaded(string scenery)
        {
            this._globalSceneryService.OnSceneryLoaded -= this.OnSceneLoaded;
            // The scenery argument is ignored, and the next load starts only from the DoDelay
            // callback.
            this.DoDelay("Last Loaded: " + this.sceneToLoad, LoadNextScene);
        }

        private void LoadNextScene()
        {
            if (this.sceneriesToLoad.Any())
                this.LoadScene();
            else
                this.FinishLoad(); //CORE SCENE LOADED   
        }

        private void FinishLoad()
        {
            this.sceneriesToLoad.Clear();

            // Garbage collection and the release of unused assets run once, after the last scene,
            // before completion is reported.
            GC.Collect();
            Resources.UnloadUnusedAssets();

            this.Initialized();
        }

        private void UnloadScenery()
        {
            var scenery = this.GetScenery();
            // Scene names are resolved for the bundle source. Each one currently loaded is
            // unloaded and its scene bundle released.
            var scenes = this.bundleService.GetLocalizatedScenes(scenery, LoadFromSource.Bundle);
            foreach (var scene in scenes)
            {
                if (SceneManager.GetSceneByName(scene).isLoaded)
                {
                    SceneManager.UnloadScene(scene);
                    this.bundleService.UnloadSceneBundle(scene);
                }
            }
        }

        private string GetScenery()
        {
            string scenery;
            // The SCENARIO parameter wins. The template's scenery is used only when that key is
            // missing and a configuration exists; otherwise the result is null.
            if (!this.exercisePlugin.ExerciseParams.TryGetValue("SCENARIO", out scenery) && ObjectUtil.IsNotNull(this.exercisePlugin.ExerciseConfiguration))
            {
                scenery = this.exercisePlugin.ExerciseConfiguration.ExerciseTemplate.Scenery;
            }

            return scenery;
        }
    }
}
