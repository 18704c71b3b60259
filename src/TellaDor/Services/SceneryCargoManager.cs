/*
 * Start subscribes Unload to every UnloadZoneContainer in the scene, and other code may add or
 * remove containers later. Unload sends each unloaded volume to a container that holds the point,
 * or else to the deformable terrain tile under it, and adds it to the running totals for its cargo
 * type. Dispose unsubscribes every tracked container.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Counts the material unloaded in the mining scenery; what falls on the deformable terrain
    /// raises it where it falls.
    /// </summary>
    public class SceneryCargoManager : MonoBehaviour, ISceneryCargoManager
    {
        /// <summary>
        /// Tracked containers, kept so that each is subscribed at most once and Dispose can undo
        /// the subscriptions.
        /// </summary>
        private readonly List<UnloadZoneContainer> _containers = new List<UnloadZoneContainer>();

        public float SandUnloadedOnGround { get; private set; }

        public float SandUnloadedOnDumper { get; private set; }

        public float RocksUnloadedOnGround { get; private set; }

        public float RocksUnloadedOnDumper { get; private set; }

        public float MaterialUnloadedOnCrusher { get; private set; }

        private void Start()
        {
            foreach (var container in FindObjectsOfType<UnloadZoneContainer>())
            {
                SubscribeToCargoOperations(container);
            }
        }

        public void SubscribeToCargoOperations(UnloadZoneContainer container)
        {
            // Null or destroyed containers and containers already tracked are ignored, so this
            // method never attaches Unload twice to one container.
            if (ObjectUtil.IsNotNull(container) && !_containers.Contains(container))
            {
                container.OnUnloaded += Unload;
                _containers.Add(container);
            }
        }

        public void UnsubscribeToCargoOperations(UnloadZoneContainer container)
        {
            if (ObjectUtil.IsNotNull(container) && _containers.Remove(container))
            {
                container.OnUnloaded -= Unload;
            }
        }

        /// <summary>
        /// Material that falls on a dumper's container loads it; on the terrain it raises the
        /// heights under it by its volume over the cell area; elsewhere it only counts.
        /// </summary>
        public void Unload(Vector3 position, float volume, CargoType cargoType)
        {
            // Searches every container in the scene, tracked or not, on every call; the first one
            // that contains the point takes the whole volume.
            var onDumper = FindObjectsOfType<UnloadZoneContainer>();
            foreach (var container in onDumper)
            {
                if (container.Contains(position))
                {
                    container.Load(volume);
                    if (cargoType == CargoType.Sand) SandUnloadedOnDumper += volume;
                    else RocksUnloadedOnDumper += volume;
                    return;
                }
            }
            foreach (var zone in FindObjectsOfType<DeformableMeshZone>())
            {
                var tile = zone.TileAt(position);
                if (ObjectUtil.IsNotNull(tile))
                {
                    // The point is moved into the tile's local space, and the height added is the
                    // volume divided by Length_X times Width_Y; for example, a volume of 2 on a 4
                    // by 0.5 tile adds 1.
                    tile.AddOrRemovePointInMesh(tile.transform.InverseTransformPoint(position), volume / (tile.Length_X * tile.Width_Y), true);
                    break;
                }
            }
            // Material that misses every tile still counts as unloaded on the ground, and any
            // cargo other than Sand counts as rocks.
            if (cargoType == CargoType.Sand) SandUnloadedOnGround += volume;
            else RocksUnloadedOnGround += volume;
        }

        public void Dispose()
        {
            foreach (var container in _containers.ToArray())
            {
                UnsubscribeToCargoOperations(container);
            }
        }
    }
}
