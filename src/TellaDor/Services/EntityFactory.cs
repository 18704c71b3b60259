/*
 * Keeps a name-keyed cache of loaded prefabs and turns them into instances through the
 * DiContainer, so their components receive injection. An asset that is not cached yet is requested
 * from the bundle service once per name. Every caller that asks for that name while the load is
 * pending is queued in onLoadCallbacks, and all of them are called together in OnAssetLoaded after
 * the asset is cached. The factory must be built through Create, because that is the only path
 * that runs Initialize and allocates the dictionaries the other methods rely on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using TellaDor.Exceptions;

namespace TellaDor.Services
{
    /// <summary>
    /// Entity Factory for loading and instancing generic assets and prefabs.
    /// </summary>
    public class EntityFactory : MonoBehaviour, IAbstractEntityFactory
	{
        private readonly string logTag = typeof(EntityFactory).ToString();
        private IBundleService bundleService;
        /// <summary>
        /// Keys are prefab names, and every lookup goes through the name. Two distinct prefabs
        /// sharing a name map to one entry, and the first one added is kept.
        /// </summary>
        private Dictionary<string, GameObject> entitiesCache;
        /// <summary>
        /// Pending loads per asset name; a key being present means a bundle request for that name
        /// is already in flight.
        /// </summary>
        private Dictionary<string, List<Action<GameObject>>> onLoadCallbacks;

        private Transform entityFactoryRoot;
        private DiContainer container;

        #region Service Info
        public string ServiceName
        {
            get {
                return "IAbstractEntityFactory";
            }
        }
        public bool IsServiceReady { get; private set; }
        #endregion

        #region Factory
        /// <summary>
        /// Creates a EntityFactory instance in a transform.
        /// </summary>
        /// <returns>The create.</returns>
        public static EntityFactory Create(IBundleService bundleService, DiContainer container)
		{
			// A new root GameObject placed at the origin hosts the component, so the factory lives
			// in the scene as its own object.
			Transform root = new GameObject("Entity Factory").transform;
			root.transform.position = Vector3.zero;
			EntityFactory entityFactory = root.gameObject.AddComponent<EntityFactory>();
			// AddComponent cannot pass constructor arguments, so the dependencies and collections
			// are set up through Initialize right after the component is added.
			entityFactory.Initialize(bundleService, container);
			return entityFactory;
		}

        private void Initialize(IBundleService bundleService, DiContainer container)
        {
            this.bundleService = bundleService;
            this.container = container;
            onLoadCallbacks = new Dictionary<string, List<Action<GameObject>>>();
            entityFactoryRoot = this.gameObject.transform;
            entitiesCache = new Dictionary<string, GameObject>();
        } 
        #endregion

        #region IAbstractEntityFactory implementation
        /// <summary>
        /// Only names already in the cache can be instanced synchronously. Callers must load first
        /// through LoadAsset, GetAsset or IsLoaded, or this throws.
        /// </summary>
        public GameObject CreateInstance(string entityName)
        {
            if (entitiesCache.ContainsKey(entityName))
                return this.container.InstantiatePrefab(entitiesCache[entityName]);

            throw new SMKException((int)SMKException.SMKExceptionCodes.MISSING_BUNDLE, (int)CodeErrorLevel.ERROR, "Prefab " + entityName + " not found in Entities cache");
        }

        public GameObject CreateInstance(GameObject prefab)
		{
			// Caches a prefab passed in directly so later lookups by its name succeed. If a
			// different prefab with the same name was cached earlier, the cached one is what gets
			// instanced.
			if (!entitiesCache.ContainsKey(prefab.name))
                AddAssetToCache(prefab);

			return this.container.InstantiatePrefab(entitiesCache[prefab.name]);
		}

		/// <summary>
		/// Calls onLoad immediately with the cached prefab itself, not an instance, when it is
		/// available. Otherwise it defers to LoadAsset, so onLoad runs once the bundle delivers the
		/// asset.
		/// </summary>
		public void GetAsset(string assetName, Action<GameObject> onLoad)
        {
			if (entitiesCache.ContainsKey(assetName))
            {
                onLoad(entitiesCache[assetName]);
                return;
            }
			LoadAsset(assetName, onLoad);
        }

		public void LoadAsset(string entityName, Action<GameObject> onLoad)
        {

			// A request for a name that is already loading just joins the queue, so the bundle
			// service is asked only once per name until that load completes.
			if(onLoadCallbacks.ContainsKey(entityName))
            {
				onLoadCallbacks[entityName].Add(onLoad);
				return;
            }

			onLoadCallbacks.Add(entityName, new List<Action<GameObject>>());
			onLoadCallbacks[entityName].Add(onLoad);
			// OnAssetLoaded matches the result back to the queue by asset.name, so the loaded
			// asset's name must equal entityName for the queued callbacks to run.
			bundleService.LoadAsset(StringUtils.ToBundlePrefabString(entityName), OnAssetLoaded);
        }

		private void OnAssetLoaded(UnityEngine.Object asset)
        {
			// The asset is cached before the callbacks run so that callbacks calling
			// CreateInstance by name find the prefab.
			AddAssetToCache(asset);
			if(onLoadCallbacks.ContainsKey(asset.name))
            {
				foreach(Action<GameObject> action in onLoadCallbacks[asset.name])
                {
					action(asset as GameObject);
                }
				// The entry is removed afterwards so that a later LoadAsset for the same name
				// issues a new request instead of joining a finished queue.
				onLoadCallbacks.Remove(asset.name);
            }
        }

		/// <summary>
		/// On the first query for an uncached name this returns false but also starts a load with a
		/// no-op callback. Polling it therefore eventually returns true once the bundle arrives.
		/// </summary>
		public bool IsLoaded(string entityName)
        {
			bool result =  entitiesCache.ContainsKey(entityName);
			if(!result)
            {
				LoadAsset(entityName, (GameObject o) => { });
            }
			return result;
        }
        #endregion

        #region Cache

        private void AddAssetToCache(UnityEngine.Object obj)
        {
            GameObject go = obj as GameObject;
            // Duplicate names are not overwritten: the existing entry stays and a warning is
            // logged instead.
            if (ObjectUtil.IsNull(go) ||
                ObjectUtil.IsNull(entitiesCache) ||
                entitiesCache.ContainsKey(go.name))
            {
                PrintAssetAlreadyInCache(go.name, go);
                return;
            }
    
            entitiesCache.Add(go.name, go);
        }

        private void PrintAssetAlreadyInCache(string key, GameObject go)
        {
            // The warning uses the cached object as its context, so the editor can highlight the
            // entry that kept the name.
            GameObject gameObject = entitiesCache[key];
            string message = string.Format("{0} is already in the EntityFactory Cache with {1} value. {2} was intendeed to add. Please check in Exercise Entity Definition", key, gameObject, go.ToString());
            Debug.LogWarning(message, gameObject);
            Debug.LogWarning(logTag + message);
        }
        #endregion


        /// <summary>
        /// Returns a new list of the cached names; changing that list does not alter the cache.
        /// </summary>
        public List<string> GetCache()
        {
            return entitiesCache.Keys.ToList<string>();
        }
    }
}
