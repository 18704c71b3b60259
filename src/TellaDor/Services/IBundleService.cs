/*
 * Service for asset bundles. It prepares the bundles for a scene, lists a scenery's localized
 * scenes from a load source, hands loaded assets to callbacks, and unloads scene bundles or all
 * bundles.
 */
using System.Collections.Generic;

namespace TellaDor.Services
{
    public interface IBundleService : IService
    {
        event LoadingBundle OnLoadingBundle;

        void InitBundlesForScene();

        IEnumerable<string> GetLocalizatedScenes(string scenery, LoadFromSource source);

        void UnloadSceneBundle(string scene);

        void LoadAsset(string asset, System.Action<UnityEngine.Object> onLoad);

        void LoadAllAssetsFromBundle(string bundle, System.Action<UnityEngine.Object[]> onLoad);

        void UnloadBundles();
    }
}
