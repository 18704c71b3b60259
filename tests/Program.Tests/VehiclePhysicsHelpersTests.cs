/*
 * Covers physics helpers around the vehicles: braking inside emergency areas raised by perception
 * triggers, setup of the AGX simulation plugin, rigid-body settings on a forklift, and the wheels'
 * ground-material lookup. Tests start a loaded session, read the vehicle through IVehicleService
 * and step the engine with Run.
 */
using System.Collections.Generic;
using AGXUnity;
using Perception;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.Orchestrator.Plugins.AlgorixPlugin;
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;
using Xunit;
using RigidBody = AGXUnity.RigidBody;

namespace Tests
{
    public class VehiclePhysicsHelpersTests : EngineTest
    {
        [Fact]
        public void AnEmergencyAreaBrakesTheCarDespiteTheThrottleUntilItIsLeft()
        {
            StartLoaded(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            var car = (Vehicle)Resolve<IVehicleService>().MainVehicle.Dynamics;
            Press("Ignition");
            Set("Clutch", 1f, 5);
            Press("GearUp");
            Set("Clutch", 0f);
            Set("Throttle", 1f, 100);
            Assert.True(car.SpeedInKilometersPerHour() > 15f);

            // Places an emergency-area trigger 17 units ahead along the car's forward axis, with
            // the 30f argument. After 60 steps the car must be below 2 km/h even with the throttle
            // still held.
            var area = Trigger(VehiclePerceptionController.EmergencyAreaTag, car.transform.position + car.transform.forward * 17f, 30f);
            Run(60);
            Assert.True(car.SpeedInKilometersPerHour() < 2f);

            // Lifting the area 100 units moves it clear of the car. Within 20 steps the speed must
            // rise more than 3 km/h above its stopped value.
            area.transform.position += Vector3.up * 100f;
            float stopped = car.SpeedInKilometersPerHour();
            Run(20);
            Assert.True(car.SpeedInKilometersPerHour() > stopped + 3f);
        }

        [Theory]
        [InlineData(Mode.Debug)]
        [InlineData(Mode.Replay)]
        public void AlgoryxSetsUpTheSimulationWhereEnabledTheLicenceRefusedAndLogged(Mode mode)
        {
            // The test runs in both Debug and Replay mode, with a replay file built for the same
            // scenario.
            Start(mode, "SCENARIO=Circuit", "ReplayFilePath=" + ReplayFile("SCENARIO=Circuit"));
            var plugin = (AlgoryxSimulationPlugin)Resolve<IAlgorixEnablerPlugin>();
            int initialized = 0;
            // Counts OnPluginInitialized. With EnableAlgoryx off, the first Initialize still
            // raises the event once but leaves the plugin disabled.
            plugin.OnPluginInitialized += p => initialized++;
            plugin.Initialize(new IndicationMessageData(string.Empty, string.Empty));
            Assert.Equal(1, initialized);
            Assert.False(plugin.IsEnabled);

            var errors = new List<string>();
            // Records each log entry as "type message" so the licence error can be matched as one
            // string.
            Application.logMessageReceived += (message, trace, type) => errors.Add(type + " " + message);
            // After EnableAlgoryx is turned on, a second Initialize raises the event again,
            // enables the plugin, logs the licence refusal and sets fixedDeltaTime to 0.02.
            Resolve<IConfiguration>().ProductModel.EnableAlgoryx = true;
            plugin.Initialize(new IndicationMessageData(string.Empty, string.Empty));

            Assert.Equal(2, initialized);
            Assert.True(plugin.IsEnabled);
            Assert.Contains("Error AGX Dynamics: no licence, the licence check refused", errors);
            Assert.Equal(0.02f, Time.fixedDeltaTime);
            var simulation = UniqueGameObject<Simulation>.Instance;
            // Replay mode disables automatic stepping and hides the error GUI; Debug mode does the
            // opposite.
            Assert.Equal(mode == Mode.Replay, simulation.AutoSteppingMode == Simulation.AutoSteppingModes.Disabled);
            Assert.Equal(mode != Mode.Replay, simulation.ShowGuiOnError);
            Assert.NotNull(GameObject.Find("AGXUnity.CollisionGroupsManager").GetComponent<CollisionGroupsManager>());
        }

        [Fact]
        public void AMachinesChassisTakesItsCentreOfMassAndAKinematicBodyFollowsItsForks()
        {
            // Enables the physics plugin through Config before the forklift session starts.
            Config = new[] { "EnableAlgoryx=true" };
            StartLoaded(Mode.Debug, "SCENARIO=Quarry", "VEHICLE_TYPE=Forklift", "SESSION_TIME=60");
            var forklift = Resolve<IVehicleService>().MainVehicle.Model3D.transform;
            Run(2);

            var centre = forklift.Find("Chassis/CenterOfMass").position;
            // The chassis body's centre-of-mass frame translation must equal the world position of
            // its CenterOfMass child.
            Assert.Equal(new agx.Vec3(centre.x, centre.y, centre.z), forklift.Find("Chassis").GetComponent<RigidBody>().Native.getCmFrame().Translate);
            var forksBody = forklift.Find("ForksBody");
            // ForksBody runs as a kinematic body. After the Forks transform moves up one unit,
            // ForksBody must match its position within 2 steps.
            Assert.Equal(agx.RigidBody.MotionControl.KINEMATICS, forksBody.GetComponent<RigidBody>().Native.getMotionControl());
            var forks = forklift.Find("Forks");
            forks.position += Vector3.up;
            Run(2);
            Assert.Equal(forks.position, forksBody.position);
        }

        [Fact]
        public void TheWheelsTakeTheGroundOfThePhysicsEnvironmentLookedUpOnlyWhenItsPhysicMaterialChanges()
        {
            StartLoaded(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            var car = (Vehicle)Resolve<IVehicleService>().MainVehicle.Dynamics;
            // The car must use ExtendedGroundMaterialManager. The two added materials differ only
            // in their PhysicMaterial and in ice's grip of 0.2.
            var manager = Assert.IsType<ExtendedGroundMaterialManager>(car.groundMaterialManager);
            var asphalt = new GroundMaterial { physicMaterial = new PhysicMaterial() };
            var ice = new GroundMaterial { physicMaterial = new PhysicMaterial(), grip = 0.2f };
            manager.groundMaterials.AddRange(new[] { asphalt, ice });
            var ground = GameObject.Find("Ground").GetComponent<BoxCollider>();
            ground.sharedMaterial = asphalt.physicMaterial;
            Run(2);
            Assert.Same(asphalt, car.WheelStates()[0].groundMaterial);

            // Removing asphalt from the list leaves the wheel on asphalt because the collider's
            // material is unchanged, so no new lookup happens.
            manager.groundMaterials.Remove(asphalt);
            Run(2);
            Assert.Same(asphalt, car.WheelStates()[0].groundMaterial);
            // Changing the collider's material triggers a new lookup, and the wheel then reports
            // ice.
            ground.sharedMaterial = ice.physicMaterial;
            Run(2);
            Assert.Same(ice, car.WheelStates()[0].groundMaterial);
        }
    }
}
