using System;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// A vehicle's cargo body: the material it holds, loaded inside its box and tipped out behind
    /// it when unloaded.
    /// </summary>
    public class UnloadZoneContainer : MonoBehaviour
    {
        public CargoType cargoType;
        public float volume;
        public Vector3 size = new Vector3(2.5f, 1.5f, 4f);

        public event Action<Vector3, float, CargoType> OnUnloaded;

        public bool Contains(Vector3 position)
        {
            return new Bounds(transform.position, size).Contains(position);
        }

        public void Load(float addedVolume)
        {
            volume += addedVolume;
        }
    }
}
