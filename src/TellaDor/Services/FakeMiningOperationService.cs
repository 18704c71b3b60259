/*
 * Stands in for the mining operations service when no mining scene runs. It reports itself ready
 * at once. Its methods throw NotSupportedException, except GetCargoManager, so callers can safely
 * use only the name, the readiness flag and the events.
 */
using TellaDor.Services.Network.Messages;
using VehicleDynamics;
using System;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

namespace TellaDor.Services
{
    public class FakeMiningOperationService : IMiningOperationsService
    {

        public string ServiceName => "FakeMiningOperationService";


        public bool IsServiceReady => true;

        /// <summary>
        /// Adding a handler is accepted but discarded, since the service counts as ready from the
        /// start, so the handler is never invoked. Removing a handler throws.
        /// </summary>
        public event ServiceReady OnServiceReady
        {
            add { }
            remove
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// No failure is ever raised here, so both subscribing and unsubscribing throw rather than
        /// quietly keeping a handler.
        /// </summary>
        public event ServiceInitializationFailed OnServiceFailed
        {
            add
            {
                throw new NotSupportedException();
            }
            remove
            {
                throw new NotSupportedException();
            }
        }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            throw new NotSupportedException();
        }

        public void FinalizeInScene()
        {
            throw new NotSupportedException();
        }

        public void OnExerciseEndInScene()
        {
            throw new NotSupportedException();
        }

        public DeformableMeshController GetDeformableMeshController()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike the other methods, this returns null instead of throwing, so any caller that
        /// fetches the cargo manager must handle a null result.
        /// </summary>
        public ISceneryCargoManager GetCargoManager()
        {
            return null;
        }

        public CargoDumperSpawnerManager GetCargoDumperSpawnerManager()
        {
            throw new NotSupportedException();
        }

        public RemoteUnloadZone GetRemoteUnloadZone()
        {
            throw new NotSupportedException();
        }

        public TSTrafficAI SpawnCargoDumper(int laneindex)
        {
            throw new NotSupportedException();
        }

        public void DisableDumper(object sender)
        {
            throw new NotSupportedException();
        }

        public void NetNotifyMeshTileModified(int zoneid, int tileindex)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Declared to meet the interface; nothing in this class raises it or TileModified.
        /// </summary>
        public event Action IsVehiclePoolReady;

        public event EventHandler<MiningOperationsService.TileModifiedEventArgs> TileModified;

        public void NotifyTileModified(int zoneid, int tileindex)
        {
            throw new NotSupportedException();
        }

        public DeformableMeshStatusData GetDeformableMeshesStatus(int id, int tileindex)
        {
            throw new NotSupportedException();
        }
    }
}
