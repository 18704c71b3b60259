using System.Collections.Generic;
using TellaDor.Configuration;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Knows the scenes of each scenery: the configuration value "Scenery_NAME" lists them, comma
    /// separated; a scenery with no entry is a single scene of its own name, and no scenery has no scenes.
    /// It holds the assets it has loaded until its bundles are unloaded.
    /// </summary>
    public class BundleService : IBundleService, IInitializable
    {
        [Inject]
        private IConfiguration _configuration;
        [Inject]
        private ICoroutineService _coroutines;

        private readonly HashSet<string> _loadedBundles = new HashSet<string>();
        private readonly Dictionary<string, Object> _heldAssets = new Dictionary<string, Object>();

        public string ServiceName
        {
            get { return GetType().Name; }
        }

        public bool IsServiceReady { get; private set; }

        public event ServiceReady OnServiceReady;

        public event ServiceInitializationFailed OnServiceFailed;

        public event LoadingBundle OnLoadingBundle;

        public void Initialize()
        {
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void InitBundlesForScene()
        {
            _loadedBundles.Clear();
        }

        public IEnumerable<string> GetLocalizatedScenes(string scenery, LoadFromSource source)
        {
            if (scenery == null)
            {
                yield break;
            }
            string scenes;
            try
            {
                scenes = _configuration.GetStrValue("Scenery_" + scenery);
            }
            catch (KeyNotFoundException)
            {
                scenes = scenery;
            }
            foreach (var scene in scenes.Split(','))
            {
                _loadedBundles.Add(scene.Trim());
                OnLoadingBundle?.Invoke(scene.Trim());
                yield return scene.Trim();
            }
        }

        public void UnloadSceneBundle(string scene)
        {
            if (_loadedBundles.Remove(scene))
            {
                Debug.Log("Bundle unloaded: " + scene);
            }
        }

        /// <summary>
        /// Hands over an asset it holds at once; one it does not hold yet arrives on a later frame,
        /// as its bundle loads, and is held from then on until the bundles are unloaded.
        /// </summary>
        public void LoadAsset(string asset, System.Action<Object> onLoad)
        {
            if (_heldAssets.TryGetValue(asset, out var held))
            {
                onLoad(held);
                return;
            }
            _coroutines.StartCoroutine(this, LoadOnNextFrame(asset, onLoad));
        }

        private IEnumerator<float> LoadOnNextFrame(string asset, System.Action<Object> onLoad)
        {
            yield return CoroutineUtils.WaitForTheNextFrame();
            var loaded = Resources.Load(asset);
            if (loaded != null)
            {
                _heldAssets[asset] = loaded;
            }
            onLoad(loaded);
        }

        /// <summary>
        /// Loads every asset of the bundle (the resources under its path) on a later frame.
        /// </summary>
        public void LoadAllAssetsFromBundle(string bundle, System.Action<Object[]> onLoad)
        {
            _coroutines.StartCoroutine(this, LoadAllOnNextFrame(bundle, onLoad));
        }

        private IEnumerator<float> LoadAllOnNextFrame(string bundle, System.Action<Object[]> onLoad)
        {
            yield return CoroutineUtils.WaitForTheNextFrame();
            onLoad(Resources.LoadAll(bundle));
        }

        public void UnloadBundles()
        {
            _loadedBundles.Clear();
            _heldAssets.Clear();
        }
    }
}
