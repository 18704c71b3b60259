using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio
{
    /// <summary>
    /// Instantiates the sound prefabs, injected, under the parent; false when there are none.
    /// </summary>
    public class VehicleSoundsFactory : IFactory<GameObject[], GameObject, bool>
    {
        [Inject] private DiContainer _container;

        public bool Create(GameObject[] prefabs, GameObject parent)
        {
            if (prefabs == null || prefabs.Length == 0)
            {
                return false;
            }
            foreach (var prefab in prefabs)
            {
                _container.InstantiatePrefab(prefab, parent.transform);
            }
            return true;
        }
    }
}
