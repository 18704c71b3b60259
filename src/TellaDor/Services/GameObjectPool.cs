/*
 * Keeps inactive GameObjects in one stack per name, so objects of a name are reused last in, first
 * out. Add and Release both rename, deactivate and push an object. Get pops and activates one, so
 * call IsAnyAvaliable first. _all records every object ever pooled, including ones handed out now,
 * so that Destroy can destroy them all.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Inactive objects by prefab name, each named after its prefab, handed out and taken back.
    /// </summary>
    public class GameObjectPool
    {
        private readonly Dictionary<string, Stack<GameObject>> _available = new Dictionary<string, Stack<GameObject>>();
        private readonly List<GameObject> _all = new List<GameObject>();

        public static GameObjectPool Create() => new GameObjectPool();

        public bool IsAnyAvaliable(string name) => _available.TryGetValue(name, out var stack) && stack.Count > 0;

        public void Add(string name, GameObject obj)
        {
            obj.name = name;
            obj.SetActive(false);
            // Checking the list keeps one object from being listed twice in _all when it is added
            // again.
            if (!_all.Contains(obj))
            {
                _all.Add(obj);
            }
            if (!_available.ContainsKey(name))
            {
                _available[name] = new Stack<GameObject>();
            }
            _available[name].Push(obj);
        }

        public GameObject Get(string name)
        {
            // An unknown name throws KeyNotFoundException, and an empty stack throws
            // InvalidOperationException.
            GameObject obj = _available[name].Pop();
            obj.SetActive(true);
            return obj;
        }

        public void Release(GameObject obj) => Add(StringUtils.RemoveCloneSuffix(obj.name), obj);

        /// <summary>
        /// Destroys objects that are in use as well as idle ones, then empties both collections, so
        /// the pool is usable again afterwards.
        /// </summary>
        public void Destroy()
        {
            foreach (GameObject obj in _all)
            {
                Object.Destroy(obj);
            }
            _all.Clear();
            _available.Clear();
        }
    }
}
