/*
 * Server and client both initialize the scene's zones and swap each tile between its high and low
 * resolution mesh every frame by camera distance. Only server mode looks up the mining service, so
 * only the server reports modified tiles. Dispose unsubscribes, disposes and forgets the zones.
 */
using System.Collections.Generic;
using Assets.tellador.platform.DeformableMeshes;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Builds the scene's deformable terrain zones; on the server a changed tile is reported to the
    /// mining service, which tells the listeners and the other stations.
    /// </summary>
    public class DeformableMeshController : MonoBehaviour
    {
        public List<DeformableMeshZone> DeformableMeshZones { get; private set; } = new List<DeformableMeshZone>();

        private DeformableMeshLODFactory _lodFactory;
        private MiningOperationsService _miningOperations;
        private IAWSCameraService _cameraService;

        public void InitializeInServerMode(DiContainer container, DeformableMeshLODFactory lodFactory, string vehicleKey)
        {
            // Taken from this GameObject; when it is absent, tile changes are reported nowhere.
            _miningOperations = GetComponent<MiningOperationsService>();
            Initialize(container, lodFactory, vehicleKey);
        }

        public void InitializeInClientMode(DiContainer container, DeformableMeshLODFactory lodFactory, string vehicleKey)
        {
            Initialize(container, lodFactory, vehicleKey);
        }

        private void Initialize(DiContainer container, DeformableMeshLODFactory lodFactory, string vehicleKey)
        {
            _lodFactory = lodFactory;
            _cameraService = container.Resolve<IAWSCameraService>();
            foreach (var zone in FindObjectsOfType<DeformableMeshZone>())
            {
                // Zones already listed are skipped, so a second initialization neither initializes
                // nor subscribes a zone twice.
                if (!DeformableMeshZones.Contains(zone))
                {
                    zone.Initialize();
                    zone.OnTileModified += OnTileModified;
                    DeformableMeshZones.Add(zone);
                }
            }
            Debug.Log("DeformableMeshController: " + DeformableMeshZones.Count + " zones for " + vehicleKey);
        }

        private void OnTileModified(DeformableMeshZone zone, int tileIndex)
        {
            if (ObjectUtil.IsNotNull(_miningOperations))
            {
                // Local listeners are told before the other stations.
                _miningOperations.NotifyTileModified(zone.Id, tileIndex);
                _miningOperations.NetNotifyMeshTileModified(zone.Id, tileIndex);
            }
        }

        private void LateUpdate()
        {
            // Before initialization the zone list is empty, so this loop does nothing.
            var camera = _cameraService?.MainCamera;
            foreach (var zone in DeformableMeshZones)
            {
                foreach (var tile in zone.ArrayMesh)
                {
                    // With no camera service or no main camera, every tile shows its high
                    // resolution mesh.
                    bool highRes = camera == null || _lodFactory.IsHighRes(tile, camera.position);
                    tile.HighResMeshFilter.gameObject.SetActive(highRes);
                    tile.LowResMeshFilter.gameObject.SetActive(!highRes);
                }
            }
        }

        public void Dispose()
        {
            foreach (var zone in DeformableMeshZones)
            {
                zone.OnTileModified -= OnTileModified;
                zone.Dispose();
            }
            // With the list empty, a later initialization finds, initializes and subscribes the
            // scene's zones again.
            DeformableMeshZones.Clear();
        }
    }
}
