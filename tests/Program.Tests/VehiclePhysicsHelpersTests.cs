using System;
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
        private class AreaSensor : IVehiclePerceptionController
        {
            public event Action OnConeCollision;
            public event Action<bool> OnParkingSensorActivated;
            public event Action<bool> OnExpansionJointSensorActivated;
            public event Action<bool> OnEmergencyArea;
            public event Action<bool> OnCeilingChanged;

            public bool IsRoofed => false;

            public float DistanceDetectedInParkingSensor => 0f;

            public bool IsParkingSensorActivated => false;

            public bool IsParkingSensorEnabled => false;

            public bool IsEntityInParkingSensor => false;

            public int ParkingSensorDistanceComparer => 0;

            public bool IsBlindSpotSensorEnabled => false;

            public bool IsEntityInBlindSpot => false;

            public bool IsEntityInBlindSpotOnTheLeft => false;

            public bool IsEntityInBlindSpotOnTheRight => false;

            public void Area(bool inside) => OnEmergencyArea?.Invoke(inside);
        }

        [Fact]
        public void AnEmergencyAreaBrakesTheCarDespiteTheThrottleUntilItIsLeft()
        {
            StartLoaded(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            var vehicle = Resolve<IVehicleService>().MainVehicle;
            var car = (Vehicle)vehicle.Dynamics;
            var sensor = new AreaSensor();
            vehicle.GetComponentInVehicle<BrakingAreaForce>().Init(sensor, car);
            Press("Ignition");
            Set("Clutch", 1f, 5);
            Press("GearUp");
            Set("Clutch", 0f);
            Set("Throttle", 1f, 100);
            Assert.True(car.SpeedInKilometersPerHour() > 15f);

            sensor.Area(true);
            EngineLoop.Run(50);
            Assert.True(car.SpeedInKilometersPerHour() < 2f);

            sensor.Area(false);
            float stopped = car.SpeedInKilometersPerHour();
            EngineLoop.Run(20);
            Assert.True(car.SpeedInKilometersPerHour() > stopped + 3f);
        }

        [Theory]
        [InlineData(Mode.Debug)]
        [InlineData(Mode.Replay)]
        public void AlgoryxSetsUpTheSimulationWhereEnabledTheLicenceRefusedAndLogged(Mode mode)
        {
            Start(mode, "SCENARIO=Circuit", "ReplayFilePath=" + ReplayFile("SCENARIO=Circuit"));
            var plugin = Resolve<IAlgorixEnablerPlugin>();
            int initialized = 0;
            plugin.OnPluginInitialized += p => initialized++;
            plugin.Initialize(new IndicationMessageData(string.Empty, string.Empty));
            Assert.Equal(1, initialized);
            Assert.False(plugin.IsEnabled);

            var errors = new List<string>();
            Application.logMessageReceived += (message, trace, type) => errors.Add(type + " " + message);
            Resolve<IConfiguration>().ProductModel.EnableAlgoryx = true;
            plugin.Initialize(new IndicationMessageData(string.Empty, string.Empty));

            Assert.Equal(2, initialized);
            Assert.True(plugin.IsEnabled);
            Assert.Contains("Error AGX Dynamics: no licence, the licence check refused", errors);
            Assert.Equal(0.02f, Time.fixedDeltaTime);
            var simulation = UniqueGameObject<Simulation>.Instance;
            Assert.Equal(mode == Mode.Replay, simulation.AutoSteppingMode == Simulation.AutoSteppingModes.Disabled);
            Assert.Equal(mode != Mode.Replay, simulation.ShowGuiOnError);
            Assert.NotNull(GameObject.Find("AGXUnity.CollisionGroupsManager").GetComponent<CollisionGroupsManager>());
        }

        [Fact]
        public void ABodyTakesItsCentreOfMassAndAKinematicOneFollowsItsTarget()
        {
            Start(Mode.Debug, "SCENARIO=Circuit");
            var centre = new GameObject("Centre");
            centre.transform.position = new Vector3(1f, 0.5f, 2f);
            var body = new GameObject("Body");
            body.AddComponent<RigidBody>();
            body.AddComponent<CenterOfMassAGX>().comPosition = centre;
            var target = new GameObject("Target").transform;
            target.position = new Vector3(3f, 0f, 4f);
            body.AddComponent<KinematicRBFollowAGX>().Target = target;
            EngineLoop.Run(2);

            var native = body.GetComponent<RigidBody>().Native;
            Assert.Equal(new agx.Vec3(1, 0.5, 2), native.getCmFrame().Translate);
            Assert.Equal(agx.RigidBody.MotionControl.KINEMATICS, native.getMotionControl());
            Assert.Equal(target.position, body.transform.position);
            target.position = new Vector3(3f, 1f, 4f);
            EngineLoop.Run(2);
            Assert.Equal(target.position, body.transform.position);
        }

        [Fact]
        public void TheWheelsTakeTheGroundOfThePhysicsEnvironmentLookedUpOnlyWhenItsPhysicMaterialChanges()
        {
            StartLoaded(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            var car = (Vehicle)Resolve<IVehicleService>().MainVehicle.Dynamics;
            var manager = Assert.IsType<ExtendedGroundMaterialManager>(car.groundMaterialManager);
            var asphalt = new GroundMaterial { physicMaterial = new PhysicMaterial() };
            var ice = new GroundMaterial { physicMaterial = new PhysicMaterial(), grip = 0.2f };
            manager.groundMaterials.AddRange(new[] { asphalt, ice });
            var ground = new GameObject("Ground") { layer = LayerMask.NameToLayer("P_Ground") }.AddComponent<BoxCollider>();
            ground.transform.position = new Vector3(0f, -1.25f, 0f);
            ground.size = new Vector3(100f, 1f, 100f);
            ground.sharedMaterial = asphalt.physicMaterial;
            EngineLoop.Run(2);
            Assert.Same(asphalt, car.WheelStates()[0].groundMaterial);

            manager.groundMaterials.Remove(asphalt);
            EngineLoop.Run(2);
            Assert.Same(asphalt, car.WheelStates()[0].groundMaterial);
            ground.sharedMaterial = ice.physicMaterial;
            EngineLoop.Run(2);
            Assert.Same(ice, car.WheelStates()[0].groundMaterial);
        }
    }
}
