/*
 * Injects dependencies into scene game objects that the container did not create. It selects
 * objects whose MultiTag contains SceneInjectable and objects carrying a culling or volume
 * behaviour, then injects each one through the container before reporting completion.
 */
using System.Collections.Generic;
using System.Linq;
using TellaDor.HUD;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class SceneInjectPlugin : BaseOrchestratorPlugin, ISceneInjectPlugin
    {
        [Inject]
        private DiContainer container;

        public override void Initialize(IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);

            // GetInjectables is lazily evaluated, so the scene searches run as this loop starts.
            foreach ( var goInjectable in this.GetInjectables())
            {
                container.InjectGameObject(goInjectable);
            }
            this.Initialized();
        }

        /// <summary>
        /// FindObjectsOfType returns only active objects, so inactive objects are not injected
        /// here.
        /// </summary>
        private IEnumerable<GameObject> GetInjectables()
        {
            // GameObjects within the scene with the tag "SceneInjectable" 
            var goSceneInjectables = GameObject.FindObjectsOfType<MultiTag>().Where(multitag => multitag.ContainsTag(Tags.SceneInjectable)).Select(multiTag => multiTag.gameObject);
            // GameObjects with components of type BaseCullingBehaviour
            var goCullingInjectables = GameObject.FindObjectsOfType<Core.CullingSystem.Behaviours.BaseCullingBehaviour>().Select(culling => culling.gameObject);
            // GameObjects with components of type BaseVolumeBehaviour
            var goVolumeInjectables = GameObject.FindObjectsOfType<Core.CullingSystem.Behaviours.BaseVolumeBehaviour>().Select(volumeBehaviour => volumeBehaviour.gameObject);
            // Union removes duplicates, so an object that has both a culling behaviour and the
            // SceneInjectable tag is injected only once.
            return goSceneInjectables.Union(goCullingInjectables).Union(goVolumeInjectables);
        }

        

        public override void Dispose()
        {
            this.Disposed();
        }

    }
}
