/*
 * Exercises mining operations in a Quarry session with a car: cargo unloaded over the network
 * raises the unload zone's terrain tiles, other stations receive a tile snapshot before live
 * updates, and cargo dumpers are called from a pool and returned to it. Load starts a Debug
 * session and casts the resolved service to MiningOperationsService, which exposes TileModified
 * and the deformable mesh controller. Cargo is always unloaded through a message sent from the
 * client to the server, so these tests follow the networked path.
 */
using System.Collections.Generic;
using System.Linq;
using TellaDor;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using TellaDor.SimulatorModes;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MiningTests : EngineTest
    {
        private MiningOperationsService Load()
        {
            StartLoaded(Mode.Debug, "SCENARIO=Quarry", "VEHICLE_TYPE=Car");
            return (MiningOperationsService)Resolve<IMiningOperationsService>();
        }

        [Fact]
        public void CargoUnloadedInTheUnloadZoneRaisesTheTerrainOfItsTiles()
        {
            var mining = Load();
            var modified = new List<int>();
            // Every tile change is recorded, repeats included; Distinct removes the repeats before
            // the assertion.
            mining.TileModified += (sender, e) => modified.Add(e.TileIndex);

            // Unloading 2 of sand touches all four tiles of the single zone and adds 2 to
            // SandUnloadedOnGround; tile 0's highest vertex equals 2 to three decimals and matches
            // the top of the heights the service reports for that tile.
            Resolve<INetworkMessageService>().ClientSendMessageToServer(NetMessageType.UNLOAD_CARGO, new UnloadCargoNetMessage(2f, CargoType.Sand));
            Run(15);

            var zone = mining.DeformableMeshController.DeformableMeshZones.Single();
            Assert.Equal(new[] { 0, 1, 2, 3 }, modified.Distinct().OrderBy(i => i));
            Assert.Equal(2f, Resolve<IDataBusService>().Read<float>(DataBusKey.SandUnloadedOnGround));
            Assert.Equal(2f / 1f, zone.ArrayMesh[0].HighResMesh.vertices.Max(v => v.y), 3);
            Assert.Equal(mining.GetDeformableMeshesStatus(zone.Id, 0).HeightsArray.Max(), zone.ArrayMesh[0].HighResMesh.vertices.Max(v => v.y), 3);
        }
    
        [Fact]
        public void OtherStationsGetTheTilesOnlyAfterTheirInitialSnapshot()
        {
            var mining = Load();
            var net = Resolve<INetworkMessageService>();
            var snapshot = new List<DeformableMeshStatusData>();
            var live = new List<DeformableMeshStatusData>();
            // Separate handlers keep the initial snapshot and the live tile updates apart, so the
            // test can check which message type each tile arrived in.
            net.RegisterClientMessageHandler<DeformableMeshesStatusNetMessage>(NetMessageType.DEFORMABLEMESH_INITIALSTATUS, m => snapshot.Add(((DeformableMeshesStatusNetMessage)m).Data));
            net.RegisterClientMessageHandler<DeformableMeshesStatusNetMessage>(NetMessageType.DEFORMABLEMESH_TILEMODIFIED, m => live.Add(((DeformableMeshesStatusNetMessage)m).Data));
            var unload = new UnloadCargoNetMessage(1f, CargoType.Sand);

            // The unload is sent before the snapshot request, yet nothing arrives as a live update
            // at once; the snapshot then comes as tiles 0 to 3, and the last tile already carries
            // height 1 from that unload.
            net.ClientSendMessageToServer(NetMessageType.UNLOAD_CARGO, unload);
            net.ClientSendMessageToServer(NetMessageType.DEFORMABLEMESH_INITIALSTATUS, new EmptyNetMessage());
            Assert.Empty(live);
            RunUntil(() => snapshot.Count == 4);
            Run(30);

            // After the snapshot, a second unload arrives as live updates for zone 1, covering all
            // four tiles.
            net.ClientSendMessageToServer(NetMessageType.UNLOAD_CARGO, unload);
            Assert.Equal(new[] { 0, 1, 2, 3 }, snapshot.Select(d => d.TileIndex));
            Assert.Equal(1f, snapshot[3].HeightsArray.Max(), 3);
            Assert.Equal(1, live.Select(d => d.ZoneId).Distinct().Single());
            Assert.Equal(4, live.Select(d => d.TileIndex).Distinct().Count());
        }
    
        [Fact]
        public void TheDriverInTheCallZoneCallsADumperThatGoesBackToThePoolAtTheUnloadZone()
        {
            Load();
            // The pool holds three dumpers; after Run(2) exactly one is active, and once it
            // deactivates it sits at the traffic spawner's unused-cars position while remaining a
            // child, so the pool size stays 3.
            var dumpers = GameObject.Find("CargoDumpers").transform;
            Assert.Equal(3, dumpers.childCount);

            Run(2);
            var called = dumpers.Cast<Transform>().Where(d => d.gameObject.activeSelf).ToList();
            Assert.Single(called);
            RunUntil(() => !called[0].gameObject.activeSelf);
            Assert.Equal(Resolve<ITrafficService>().TrafficSpawner.unusedCarsPosition, called[0].position);
            Assert.Equal(3, dumpers.childCount);
        }

        [Fact]
        public void InSimulationTheCarStartsAtTheQuarrysSpawnPointAndCallsADumper()
        {
            // In Simulation mode the car is placed at SpawnPoint1, and one dumper is already
            // active right after the start.
            StartLoaded(Mode.Simulation, "SCENARIO=Quarry", "VEHICLE_TYPE=Car");

            Assert.Equal(GameObject.Find("SpawnPoint1").transform.position, Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Model3D.transform.position);
            Assert.Single(GameObject.Find("CargoDumpers").transform.Cast<Transform>(), d => d.gameObject.activeSelf);
        }
    }
}
