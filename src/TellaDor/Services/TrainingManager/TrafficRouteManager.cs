/*
 * Spawns traffic vehicles along named routes and removes them again. Each route gets a private
 * Spawner, and Play starts a coroutine that spawns a vehicle at the route's first point through
 * the traffic service. The spawner then attaches a TrafficRouteFollower to that vehicle and keeps
 * it in a list, while Stop or Finish removes every listed follower and releases its vehicle. A
 * per-spawner generation counter, raised on each stop, lets coroutines that are already running
 * notice the stop: the spawn loop exits, and a vehicle that finishes spawning afterwards is
 * released instead of kept. After Finish the manager holds no spawners and must not be used again.
 */
using System.Collections.Generic;
using System.Linq;
using RouteCreator;
using Traffic;
using UnityEngine;
using VehicleFactory;

namespace TellaDor.Services.TrainingManager
{
    public class TrafficRouteManager
    {
        private Spawner[] spawners;

        public TrafficRouteManager(IList<Route> routes, ITrafficService trafficService, ICoroutineService coroutineService)
        {
            spawners = routes.Select(r => new Spawner(r, trafficService, coroutineService)).ToArray();
        }

        public void Play(string routeName)
        {
            GetSpawner(routeName).Play();
        }

        public void Stop(string routeName)
        {
            GetSpawner(routeName).StopAndRemoveAllVehicles();
        }

        private Spawner GetSpawner(string routeName)
        {
            // First throws InvalidOperationException when no spawner's route has this name, so
            // Play and Stop need a name that exists; with duplicate names, the first route in list
            // order wins.
            return spawners.First(spawner => spawner.RouteName == routeName);
        }

        public void Finish()
        {
            foreach(Spawner spawner in spawners)
            {
                spawner.Finish();
            }
            spawners = null;
        }

        private class Spawner
        {
            private readonly Route route;
            private readonly ITrafficService trafficService;
            private readonly TSLaneInfo[] lanes;
            private readonly ICoroutineService coroutineService;

            /// <summary>
            /// Holds only vehicles that finished spawning and got a follower. It becomes null after
            /// Finish, and in-flight spawns check for that before adding.
            /// </summary>
            private List<TrafficRouteFollower> playingVehicles;

            // Advanced on every stop so spawn loops and spawns started earlier end.
            private int playGeneration;

            public string RouteName { get { return route.info.name; } }

            public Spawner(Route route, ITrafficService trafficService, ICoroutineService coroutineService)
            {
                this.route = route;
                this.trafficService = trafficService;
                // The lane table is captured once and passed to every follower this spawner
                // starts.
                lanes = this.trafficService.TsMainManager.lanes;
                this.coroutineService = coroutineService;

                playingVehicles = new List<TrafficRouteFollower>();
            }

            public void Play()
            {
                StartCoroutine(_Play(playGeneration));
            }

            private IEnumerator<float> _Play(int generation)
            {
                // An amount of zero spawns a single vehicle; any other value spawns one, waits the
                // route frequency in seconds, and repeats until the route is stopped.
                if(route.info.amount == 0) // Circuito
                {
                    StartCoroutine(_CreateAVehicleAndPlay());
                }
                else
                {
                    // The generation passed in is the one current when Play was called. After a
                    // stop raises playGeneration, the loop ends at its next check, which comes
                    // after the running spawn and the current frequency wait have finished.
                    while(generation == playGeneration)
                    {
                        yield return WaitUntilDone(_CreateAVehicleAndPlay());
                        yield return CoroutineUtils.WaitForSeconds(route.info.frecuency);
                    }
                }
            }

            private void CreateAVehicleAndPlay()
            {
                coroutineService.StartCoroutine(this, _CreateAVehicleAndPlay());
            }

            private IEnumerator<float> _CreateAVehicleAndPlay()
            {
                // Captured before spawning, because spawning spans frames and a stop or Finish may
                // happen meanwhile; in that case the freshly spawned entity goes straight back to
                // the traffic service.
                int generation = playGeneration;
                var coroutineResult = new CoroutineResult<TSTrafficAI>();
                // A coroutine cannot return a value, so the spawned TSTrafficAI comes back through
                // this holder.
                yield return WaitUntilDone(_Create(coroutineResult));

                if(playingVehicles == null || generation != playGeneration)
                {
                    trafficService.ReleaseTrafficEntity(coroutineResult.result);
                    yield break;
                }

                // The follower is added as a component on the spawned vehicle's object and
                // subscribed before Play, so its route completion reaches this spawner.
                TrafficRouteFollower follower = coroutineResult.result.gameObject.AddComponent<TrafficRouteFollower>();
                follower.onRouteCompleted += RouteCompletedHandler;
            
                follower.Play(route, lanes);
                playingVehicles.Add(follower);
            }

            private IEnumerator<float> _Create(CoroutineResult<TSTrafficAI> coroutineResult)
            {
                var type = PickRandom();
                // Every vehicle starts at the route's first point, with that point's lane and
                // point ids and the route's initial rotation.
                RoutePoint p = route[0];
                var position = p.position;
                var rotation = route.InitialRotation();
                var laneId = p.laneId;
                var pointId = p.pointId;

                yield return WaitUntilDone(trafficService.SpawnTrafficEntity(type,
                    position,
                    rotation,
                    laneId,
                    pointId,
                    coroutineResult));
            }

            private TrafficVehicleInfo.Id PickRandom()
            {
                return (TrafficVehicleInfo.Id)route.info.vehicleType.RandomPick();
            }

            /// <summary>
            /// With Recircula the vehicle is removed and released. With Alternativo it is only
            /// stopped and stays listed, so a later stop or Finish still releases it. With
            /// Ida_Vuelta it is removed and a new vehicle is spawned at the route start. Any other
            /// loop type makes this handler do nothing.
            /// </summary>
            private void RouteCompletedHandler(TrafficRouteFollower follower)
            {
                if(route.info.loopType == TrafficRouteInfo.LoopType.Recircula)
                {
                    StopAndRemove(follower);
                }

                if(route.info.loopType == TrafficRouteInfo.LoopType.Alternativo)
                {
                    Stop(follower);
                }

                if(route.info.loopType == TrafficRouteInfo.LoopType.Ida_Vuelta)
                {
                    StopAndRemove(follower);

                    CreateAVehicleAndPlay();
                }
            }

            private void StopAndRemove(TrafficRouteFollower playingVehicle)
            {
                if(playingVehicle == null)
                {
                    return;
                }

                // Unsubscribing first keeps a released vehicle from calling back into this
                // spawner.
                playingVehicle.onRouteCompleted -= RouteCompletedHandler;
                playingVehicles.Remove(playingVehicle);

                // The TSTrafficAI is fetched before the follower is destroyed. Only the follower
                // component is destroyed, and the vehicle itself is handed to
                // ReleaseTrafficEntity.
                var traffic = playingVehicle.GetComponent<TSTrafficAI>();

                GameObject.Destroy(playingVehicle);
                trafficService.ReleaseTrafficEntity(traffic);
            }

            private void Stop(TrafficRouteFollower playingVehicle)
            {
                if(playingVehicle == null)
                {
                    return;
                }

                playingVehicle.onRouteCompleted -= RouteCompletedHandler;

                playingVehicle.Stop();
            }

            public void Finish()
            {
                StopAndRemoveAllVehicles();

                playingVehicles.Clear();
                playingVehicles = null;
            }

            public void StopAndRemoveAllVehicles()
            {
                // Raising the generation first ends the spawn loop and makes spawns still in
                // progress release their vehicle.
                playGeneration++;

                // Iterates a copy because StopAndRemove removes each follower from the list being
                // walked.
                foreach(TrafficRouteFollower follower in playingVehicles.ToArray())
                {
                    StopAndRemove(follower);
                }
            }

            /// <summary>
            /// Starts the operation on the coroutine service with this spawner as owner and returns
            /// the value a calling coroutine yields to wait for it to end.
            /// </summary>
            private float WaitUntilDone(IEnumerator<float> operation)
            {
                return coroutineService.WaitUntilDone(this, StartCoroutine(operation));
            }

            private IEnumerator<float> StartCoroutine(IEnumerator<float> operation)
            {
                return coroutineService.StartCoroutine(this, operation);
            }
        }
    }
}
