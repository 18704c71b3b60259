/*
 * Drives the traffic service on one straight test lane with a pool of ten scenery cars. Each test
 * starts a Debug session at a given TRAFFIC_INTENSITY and waits for the service to be ready. It
 * then counts the pool's active cars, or drives scripted spawns, jams and overtaking. The
 * constructor registers the lane and the pool size before any Start, so every session in the class
 * sees them.
 */
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleFactory;
using Xunit;
using static TellaDor.Services.EnvironmentService.EnvironmentParams;

namespace Tests
{
    public class TrafficTests : EngineTest
    {
        /// <summary>
        /// Test data: a straight 150 m lane ahead of the user, and a scenery pool of ten light cars.
        /// </summary>
        public TrafficTests()
        {
            // Thirty-one points from z=40 to z=190, 5 m apart, give the 150 m lane.
            var lane = new TSLaneInfo();
            lane.points = Enumerable.Range(0, 31).Select(i => new TSPoints { point = new Vector3(0, 0, 40 + 5 * i), distanceToNextPoint = 5 }).ToArray();
            new GameObject("Lanes").AddComponent<TSMainManager>().lanes = new[] { lane };
            // The setting is copied before it is changed, so the asset returned by Resources.Load
            // is left unchanged. Registering the copy makes later loads of the same path return
            // the ten-car pool.
            var setting = Object.Instantiate(Resources.Load<TrafficSetting>("Settings/TrafficSetting"));
            setting.totalAmountOfCars = setting.amount = 10;
            Resources.Register("Settings/TrafficSetting", setting);
        }

        private ITrafficService StartTraffic(string intensity)
        {
            Start(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Car", "TRAFFIC_INTENSITY=" + intensity);
            var traffic = Resolve<ITrafficService>();
            RunUntil(() => traffic.IsServiceReady);
            return traffic;
        }

        /// <summary>
        /// Only active cars count, because lowering the intensity deactivates pool members instead
        /// of removing them.
        /// </summary>
        private static int ActiveCars(ITrafficService traffic) => traffic.TrafficSpawner.TrafficCars.Count(car => car.gameObject.activeSelf);

        [Fact]
        public void TrafficDrivesOnTheLanesInProportionToTheIntensity()
        {
            var traffic = StartTraffic("1");
            RunUntil(() => ActiveCars(traffic) == 10, 100);

            traffic.TrafficIntensity = 0.5f;
            // Halving the intensity leaves 5 of 10 cars active, while the pool length stays 10. An
            // active car must then advance more than 1 m along the lane within 100 frames.
            RunUntil(() => ActiveCars(traffic) == 5, 100);
            Assert.Equal(10, traffic.TrafficSpawner.TrafficCars.Length);
            var car = traffic.TrafficSpawner.TrafficCars.First(c => c.gameObject.activeSelf);
            float z = car.transform.position.z;
            RunUntil(() => car.transform.position.z > z + 1, 100);
        }

        [Fact]
        public void TheExercisesIntensityPutsItsShareOfThePoolOnTheRoad()
        {
            var traffic = StartTraffic("0.5");
            // The intensity given at start-up applies as well: 0.5 of a ten-car pool puts five on
            // the road.
            RunUntil(() => ActiveCars(traffic) == 5, 100);
        }

        [Fact]
        public void AWeatherChangeDuringTheExerciseStopsTheTrafficCarsDust()
        {
            var traffic = StartTraffic("0.5");
            var environment = Resolve<IEnvironmentService>();
            // The orchestrator must be ready before the weather change, and the dust emission is
            // switched on by hand. A later false can then come only from the weather change.
            RunUntil(() => Resolve<IOrchestrator>().OrchestratorReady);
            var dust = traffic.TrafficSpawner.TrafficCars.First(c => c.gameObject.activeSelf).GetComponentInChildren<JALTALORTrafficVehicleGraphicsDescriptor>().DustParticleClone.emission;
            dust.enabled = true;

            environment.ChangeWeather(TWeather.RAINY, TIntensity.LOW);
            Assert.Equal(TWeather.RAINY, environment.EnvironmentConfig.CurrentWeather);
            Assert.False(dust.enabled);
        }

        [Fact]
        public void ZeroIntensityClearsTheRoadAndFullIntensityFillsTheWholePool()
        {
            var traffic = StartTraffic("1");
            RunUntil(() => ActiveCars(traffic) == 10, 100);

            // Zero takes effect within the same frame, with no RunUntil. The new value is written
            // back into the exercise parameters formatted to two decimals.
            traffic.TrafficIntensity = 0;
            Assert.Equal(0, ActiveCars(traffic));
            Assert.Equal("0.00", Resolve<IContextService>().ModifiedExerciseParameteres["TRAFFIC_INTENSITY"]);

            // 1.7 asks for more than the pool holds, and the test expects exactly all ten cars,
            // given up to 200 frames.
            traffic.TrafficIntensity = 1.7f;
            RunUntil(() => ActiveCars(traffic) == 10, 200);
        }

        /// <summary>
        /// A jam on the lane of light vehicles ahead of the car at 50 m: at the siren each of its cars
        /// moves a metre aside and stops.
        /// </summary>
        [Fact]
        public void AtTheSirenTheJamsCarsGiveWay()
        {
            // Intensity 0 keeps the pool off the road, so the only active cars afterwards are the
            // ones the jam creates. The lane is marked light and the user car is placed at z=50
            // first, because the jam is built relative to them.
            var traffic = StartTraffic("0");
            RunUntil(() => Resolve<IOrchestrator>().OrchestratorReady);
            traffic.TsMainManager.lanes[0].vehicleType = TSLaneInfo.VehicleType.light;
            Resolve<IVehicleSpawnerService>().RequestSpawnAt(new Vector3(0, 0, 50), Quaternion.identity);
            traffic.CreateTrafficJam();
            RunUntil(() => ActiveCars(traffic) == 4, 50);
            var jam = traffic.TrafficSpawner.TrafficCars.Where(car => car.gameObject.activeSelf).ToList();
            // All four jam cars start on the lane centre line at x=0.
            Assert.All(jam, car => Assert.Equal(0, car.transform.position.x));

            Press("Siren");
            // Two frames after the siren, every jam car has speed 0 and sits at x=1.
            Run(2);
            Assert.All(jam, car => Assert.True(car.CarSpeed == 0 && car.transform.position.x == 1));
        }

        [Fact]
        public void WithAnEmptyPoolTheOvertakingCarStillComesAhead()
        {
            // Registers an empty pool for this test only, overriding the ten-car setting from the
            // constructor.
            var setting = Object.Instantiate(Resources.Load<TrafficSetting>("Settings/TrafficSetting"));
            setting.totalAmountOfCars = setting.amount = 0;
            Resources.Register("Settings/TrafficSetting", setting);
            var traffic = StartTraffic("1");
            RunUntil(() => Resolve<IOrchestrator>().OrchestratorReady);
            traffic.TsMainManager.lanes[0].vehicleType = TSLaneInfo.VehicleType.light;
            Resolve<IVehicleSpawnerService>().RequestSpawnAt(new Vector3(0, 0, 50), Quaternion.identity);

            // Even with no pool cars, the overtaking vehicle is found by its clone name, active
            // and ahead of the user at z=50.
            traffic.SpawnVehicleForOvertaking();
            var car = GameObject.Find("CRVRoot(Clone)");
            Assert.True(car.activeInHierarchy);
            Assert.True(car.transform.position.z > 50);
        }

        [Fact]
        public void AReleasedScriptedVehicleIsParkedAndReusedByTheNextSpawn()
        {
            var traffic = StartTraffic("0");
            var lane = traffic.TsMainManager.lanes[0];
            var first = new CoroutineResult<TSTrafficAI>();
            // The vehicle is spawned at lane point 2, with 2 also passed as the index argument.
            // The coroutine fills CoroutineResult asynchronously, so the result is polled until it
            // is set.
            Resolve<ICoroutineService>().StartCoroutine(this, traffic.SpawnTrafficEntity(TrafficVehicleInfo.Id.CRV, lane.points[2].point, Quaternion.identity, 0, 2, first));
            RunUntil(() => first.result != null);
            Assert.True(first.result.gameObject.activeSelf);

            // Releasing deactivates the vehicle and parks it at y=-1000.
            traffic.ReleaseTrafficEntity(first.result);
            Assert.False(first.result.gameObject.activeSelf);
            Assert.Equal(new Vector3(0, -1000, 0), first.result.transform.position);

            var second = new CoroutineResult<TSTrafficAI>();
            Resolve<ICoroutineService>().StartCoroutine(this, traffic.SpawnTrafficEntity(TrafficVehicleInfo.Id.CRV, lane.points[4].point, Quaternion.identity, 0, 4, second));
            RunUntil(() => second.result != null);
            // A second CRV spawn returns the same instance and moves it to point 4, showing that
            // released vehicles are reused rather than created anew.
            Assert.Same(first.result, second.result);
            Assert.Equal(lane.points[4].point, second.result.transform.position);
        }
    }
}
