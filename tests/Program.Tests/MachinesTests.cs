/*
 * Runs the AGX machines in a Quarry session where the AGX licence check refuses. Instead of AGX
 * reporting contacts and motion, each test feeds them in itself. Load starts a machine and keeps
 * its vehicle and AGX rigidbody in fields shared by the helpers. Tagged builds a tagged AGX
 * sphere, Touch reports a contact between that sphere and the machine body, and Drive sets the
 * body's native velocity. Between them, the tests count infractions and Wwise events posted by
 * name and object. Tests that load several machines dispose the scene and reset the engine loop
 * before each following Load, as the base Dispose does.
 */
using System.Linq;
using agxCollide;
using TellaDor;
using TellaDor.Services;
using TellaDor.Services.Algoryx;
using TellaDor.Services.Algoryx.Plugins;
using TellaDor.Services.Infraction;
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Components;
using VehiclePhysics.Specialized;
using Xunit;
using Sphere = AGXUnity.Collide.Sphere;

namespace Tests
{
    /// <summary>
    /// The AGX machines, begun behind the licence check: the pipeline's Algoryx plugin is refused,
    /// so each test raises the contacts and states that AGX would report.
    /// </summary>
    public class MachinesTests : EngineTest
    {
        /// <summary>
        /// Every Unity log message received while the test runs, stored as "type message". The
        /// licence refusal is looked up here.
        /// </summary>
        private readonly System.Collections.Generic.List<string> _logged = new System.Collections.Generic.List<string>();
        private IVehicleInstance _machine;
        private AlgoryxVehicleRigidbody _body;

        /// <summary>
        /// The log listener is hooked before any Start, so messages from loading are captured as
        /// well.
        /// </summary>
        public MachinesTests()
        {
            Application.logMessageReceived += (message, stack, type) => _logged.Add(type + " " + message);
        }

        /// <summary>
        /// Starts a 60-second Quarry session with the machine and waits for the load. It stores the
        /// main vehicle and casts its rigidbody to the AGX one, which the Touch and Drive helpers
        /// need. Two frames are then run so that the machine is stepping before the test acts.
        /// </summary>
        private void Load(string machine)
        {
            StartLoaded(Mode.Debug, "SCENARIO=Quarry", "VEHICLE_TYPE=" + machine, "SESSION_TIME=60");
            _machine = Resolve<IVehicleService>().MainVehicle;
            _body = (AlgoryxVehicleRigidbody)_machine.Dynamics.VehicleRigidbody;
            Run(2);
        }

        private int Count(InfractionId id) => Resolve<IInfractionService>().Count(id);

        /// <summary>
        /// A new object named after its tags joined together, carrying a MultiTag with those tags
        /// and an initialised AGX sphere. Its native geometry is returned for use in contacts.
        /// </summary>
        private static Geometry Tagged(params string[] tags)
        {
            var gameObject = new GameObject(string.Join("", tags));
            gameObject.AddComponent<MultiTag>().tags.AddRange(tags);
            return gameObject.AddComponent<Sphere>().GetInitialized<Sphere>().NativeGeometry;
        }

        /// <summary>
        /// The contact pairs the sphere on the machine body with the other geometry, as AGX would
        /// report it. Two frames then let the infraction and sound handlers react.
        /// </summary>
        private void Touch(Geometry other)
        {
            _body.OnContact(new GeometryContact(_body.Body.GetComponent<Sphere>().NativeGeometry, other));
            Run(2);
        }

        /// <summary>
        /// Sets the AGX body's velocity along z in metres per second. The value stays until Drive
        /// is called again.
        /// </summary>
        private void Drive(float metresPerSecond)
        {
            _body.Body.Native.setVelocity(new agx.Vec3(0, 0, metresPerSecond));
        }

        /// <summary>
        /// Counts the posts of one event on the machine model, whose object name ends in "(Clone)".
        /// </summary>
        private static int Posted(string audioEvent, string machine) => AkSoundEngine.Posted.Count(p => p == audioEvent + "@" + machine + "(Clone)");

        /// <summary>
        /// The licence refusal is logged and the machine stands still. Two touches on one wall
        /// count a single collision and post a single collision sound. Touching the gate from
        /// inside and then outside is not counted. After 250 frames, touching outside and then
        /// inside counts one forbidden entry. A cone counts a cone collision without raising the
        /// general collision count.
        /// </summary>
        [Fact]
        public void AMachineStartsOnTheRefusedLicenceAndCountsItsCollisionsConeCollisionsAndForbiddenEntries()
        {
            Load("Loader");
            Assert.Contains("Error AGX Dynamics: no licence, the licence check refused", _logged);
            Assert.Equal(0f, _body.SpeedInKilometersPerHour());

            Touch(Tagged("Wall"));
            Touch(Tagged("Wall"));
            Assert.Equal(1, Count(InfractionId.Collision));
            Assert.Equal(1, Posted("Collision", "Loader"));

            Touch(Tagged(Tags.GateInside));
            Touch(Tagged(Tags.GateOutside));
            Assert.Equal(0, Count(InfractionId.ForbiddenEntry));
            Run(250);
            Touch(Tagged(Tags.GateOutside));
            Touch(Tagged(Tags.GateInside));
            Assert.Equal(1, Count(InfractionId.ForbiddenEntry));
            Assert.Equal(1, Count(InfractionId.Collision));

            Touch(Tagged(Tags.Cone));
            Assert.Equal(1, Count(InfractionId.ConeCollision));
            Assert.Equal(1, Count(InfractionId.Collision));
        }

        /// <summary>
        /// A cargo touching a sensor zone is not damage, but a cargo touching ground geometry is.
        /// The speed ramp adds 0.04 m/s per frame for 50 frames, reaching 2 m/s with no aggressive
        /// driving. The jump from 2 to 4 m/s in a single step must count one.
        /// </summary>
        [Fact]
        public void ACargoBreaksOnASolidHitAndAHardAccelerationIsAggressive()
        {
            Load("Dumper");
            var cargo = Resolve<IAlgoryxCollisionsService>().GetPlugin<CargoCollisionPlugin>();
            var rock = Tagged(Tags.Cargo);
            var sensor = Tagged("Zone");
            sensor.setSensor(true);
            cargo.OnContact(new GeometryContact(rock, sensor));
            Run(5);
            Assert.Equal(0, Count(InfractionId.DamagedLoad));
            cargo.OnContact(new GeometryContact(rock, Tagged("Ground")));
            Run(5);
            Assert.Equal(1, Count(InfractionId.DamagedLoad));

            for (int i = 1; i <= 50; i++)
            {
                Drive(0.04f * i);
                Run(1);
            }
            Assert.Equal(0, Count(InfractionId.AggresiveDrivingAGX));
            Drive(4f);
            Run(5);
            Assert.Equal(1, Count(InfractionId.AggresiveDrivingAGX));
        }

        /// <summary>
        /// Driving at 3 m/s for 60 frames with the lifter shifted forward by 0.1 counts one
        /// infraction. A fork hitting a wall counts damaged load only with mass on the forks, and
        /// two hits count once. On a 10° pitch with load, -500 rpm counts climbing backwards and
        /// +500 rpm counts going down forwards. After unloading, both counts stay at one.
        /// </summary>
        [Fact]
        public void TheForkliftsLoadRampAndLifterRules()
        {
            Load("Forklift");
            var lifter = _machine.Model3D.GetComponent<AGXLifter>();
            var machine = (AGXMachine)_machine.Dynamics;
            Drive(3f);
            lifter.forwardShift = 0.1f;
            Run(60);
            Assert.Equal(1, Count(InfractionId.DriveWithLifterShifted));
            lifter.forwardShift = 0f;

            var wall = Tagged("Wall");
            lifter.ForkContact(AlgoryxGeometry.GameObjectOf(wall), null);
            Run(2);
            Assert.Equal(0, Count(InfractionId.DamagedLoad));
            lifter.massLoaded = 100f;
            lifter.ForkContact(AlgoryxGeometry.GameObjectOf(wall), null);
            lifter.ForkContact(AlgoryxGeometry.GameObjectOf(wall), null);
            Assert.Equal(1, Count(InfractionId.DamagedLoad));

            _machine.Model3D.transform.rotation = Quaternion.Euler(10f, 0f, 0f);
            machine.outputRpm = -500f;
            Run(60);
            Assert.Equal(1, Count(InfractionId.ClimbRampBackwards));
            Assert.Equal(0, Count(InfractionId.DownRampForwards));
            machine.outputRpm = 500f;
            Run(60);
            Assert.Equal(1, Count(InfractionId.DownRampForwards));
            lifter.massLoaded = 0f;
            Run(60);
            Assert.Equal(1, Count(InfractionId.DownRampForwards));
            Assert.Equal(1, Count(InfractionId.ClimbRampBackwards));
        }

        /// <summary>
        /// With 100 units loaded and the forklift moving, a single fork hit on a wall must raise
        /// exactly one DamagedLoad event carrying a count of 1. The DamagedLoadInfraction component
        /// must also report that it is infringing.
        /// </summary>
        [Fact]
        public void AForkliftsDamagedLoadIsReportedWithItsCount()
        {
            Load("Forklift");
            var events = new System.Collections.Generic.List<InfractionEventData>();
            Resolve<IInfractionService>().SubscribeAnyInfraction(events.Add);
            var lifter = _machine.Model3D.GetComponent<AGXLifter>();
            lifter.massLoaded = 100f;
            Drive(3f);
            Run(2);
            lifter.ForkContact(AlgoryxGeometry.GameObjectOf(Tagged("Wall")), null);
            Assert.Equal(1, events.Single(e => e.Id == InfractionId.DamagedLoad).Count);
            Assert.True(Object.FindObjectOfType<DamagedLoadInfraction>().IsInfringing());
        }

        /// <summary>
        /// The Drop_Earth_Off count is read first so that only the post caused by filling the box
        /// is asserted. Emptying the box posts Drop_Earth_On. Dump at 1 and then -1, with a rest in
        /// between, posts the arm pull and push sounds once each.
        /// </summary>
        [Fact]
        public void TheBucketShovelSandAndForkSoundsFollowTheMachine()
        {
            Load("Dumper");
            var box = _machine.GetComponentInVehicle<SandContainer>();
            int dropOff = Posted("Drop_Earth_Off", "Dumper");
            box.cargoType = TellaDor.CargoType.Rocks;
            box.volume = 5f;
            Assert.Equal(dropOff + 1, Posted("Drop_Earth_Off", "Dumper"));
            box.volume = 0f;
            Assert.Equal(1, Posted("Drop_Earth_On", "Dumper"));
            Press("Ignition");
            Set("Dump", 1f, 3);
            Assert.Equal(1f, _machine.GetComponentInVehicle<DumperControl>().input);
            Set("Dump", 0f, 3);
            Set("Dump", -1f, 3);
            Assert.Equal(1, Posted("Arm_Pull_On", "Dumper"));
            Assert.Equal(1, Posted("Arm_Push_On", "Dumper"));
            Set("Dump", 0f);
            Scene.Dispose();
            EngineLoop.Reset();

            Load("Excavator");
            Press("Ignition");
            Set("Boom", -1f);
            Set("Bucket", 1f, 3);
            Assert.Equal(1, Posted("Arm_Push_On", "Excavator"));
            Assert.Equal(1, Posted("Sholve_On_Pull", "Excavator"));
            Set("Boom", 0f);
            Set("Bucket", 0f);
            // Forces the bucket's digging state to a push with pushed meshes, standing in for
            // digging, so that the shovel-in sound is posted.
            var bucket = _machine.GetComponentInVehicle<SandContainer>();
            bucket._manipulatorDigg.hasPushedMeshes = true;
            bucket._manipulatorDigg._containerState = TContainerState.PUSH;
            Run(3);
            Assert.Equal(1, Posted("Sholve_In_On", "Excavator"));
            Scene.Dispose();
            EngineLoop.Reset();

            Load("BackhoeLoader");
            Press("Ignition");
            Set("Stick", 1f, 3);
            Assert.Equal(1, Posted("Arm_Push_On", "BackhoeLoader"));
            Scene.Dispose();
            EngineLoop.Reset();

            // Objects made here are not clones, so their events are matched on the bare names. A
            // cone-tagged object hit by the fork posts the cone sound, and an untagged rack posts
            // no fork hit. A fork resting on the floor while the machine moves posts the slide
            // sound on the floor.
            Load("Forklift");
            var lifter = _machine.Model3D.GetComponent<AGXLifter>();
            var cone = new GameObject("Cone");
            cone.AddComponent<MultiTag>().tags.Add(Tags.Cone);
            lifter.ForkContact(cone, null);
            lifter.ForkContact(new GameObject("Rack"), null);
            Assert.Equal(1, AkSoundEngine.Posted.Count(p => p == "Collision_Cone@Cone"));
            Assert.Equal(0, AkSoundEngine.Posted.Count(p => p == "Hit_Fork@Rack"));
            var floor = new GameObject("Floor");
            lifter.ForkOnGround(floor);
            Drive(1f);
            Run(2);
            Assert.Equal(1, AkSoundEngine.Posted.Count(p => p == "Fork_Slide_On@Floor"));
        }

        /// <summary>
        /// Pressing Ignition a second time switches it off. While the boom is still held, this
        /// posts the arm stop event and ends the push sound.
        /// </summary>
        [Fact]
        public void TheExcavatorsArmSoundStopsWhenItsIgnitionIsSwitchedOffWhileTheArmMoves()
        {
            Load("Excavator");
            Press("Ignition");
            Set("Boom", -1f, 3);
            Assert.True(AkSoundEngine.IsPlaying("Arm_Push_On"));
            Press("Ignition");
            Assert.Equal(1, Posted("SholveArm_Stop", "Excavator"));
            Assert.False(AkSoundEngine.IsPlaying("Arm_Push_On"));
        }

        /// <summary>
        /// With Algoryx enabled, the loader posts motor on and off with the ignition. Motion at 2
        /// m/s posts rolling with the Earth switch, and stopping posts rolling off. The excavator's
        /// tracks post no sound when moved before ignition, only after it. The stabilizers and the
        /// fork lift sound while their axis is held and stop once it returns to 0.
        /// </summary>
        [Fact]
        public void AMachinesEngineWheelsTracksStabilizersAndForksSoundAsAGXWouldMoveThem()
        {
            Config = new[] { "EnableAlgoryx=true" };
            Load("Loader");
            Press("Ignition");
            Assert.Equal(1, Posted("Motor_On", "Loader"));
            Drive(2f);
            Run(2);
            Assert.Equal(1, Posted("Rolling_On", "Loader"));
            Assert.Equal("Earth", AkSoundEngine.GetSwitch("Rolling", _machine.Model3D));
            Drive(0f);
            Run(2);
            Assert.Equal(1, Posted("Rolling_Off", "Loader"));
            Press("Ignition");
            Assert.Equal(1, Posted("Motor_Off", "Loader"));
            Scene.Dispose();
            EngineLoop.Reset();

            Load("Excavator");
            Drive(1f);
            Run(2);
            Assert.Equal(0, Posted("Chains_On", "Excavator"));
            Press("Ignition");
            Assert.Equal(1, Posted("Chains_On", "Excavator"));
            Drive(0f);
            Run(2);
            Assert.Equal(1, Posted("Chains_Off", "Excavator"));
            Scene.Dispose();
            EngineLoop.Reset();

            Load("BackhoeLoader");
            Press("Ignition");
            Set("Stabilizers", 1f, 3);
            Assert.Equal(1, Posted("Stabilizer_On", "BackhoeLoader"));
            Set("Stabilizers", 0f, 2);
            Assert.Equal(1, Posted("Stabilizer_Off", "BackhoeLoader"));
            Scene.Dispose();
            EngineLoop.Reset();

            Load("Forklift");
            Set("Lift", 1f, 2);
            Assert.True(AkSoundEngine.IsPlaying("Fork_Movement_UP"));
            Set("Lift", 0f, 2);
            Assert.False(AkSoundEngine.IsPlaying("Fork_Movement_UP"));
        }

        /// <summary>
        /// A loader volume of 1.725 must show the digits 5 and 7 on the cargo readout. The panels
        /// show one text per digit, so 1234.4 on the bus shows 1, 2, 3, 4. On the dumper, 42 shows
        /// 4 and 2, and the sand readout shows nothing.
        /// </summary>
        [Fact]
        public void TheLoadPanelShowsTheLoadersAndTheDumpersLoadAndTons()
        {
            Load("Loader");
            _machine.GetComponentInVehicle<SandContainer>().volume = 1.725f;
            Run(2);
            Assert.Equal(new[] { "5", "7" }, Shown("CargoPercent"));
            Resolve<IDataBusService>().Write(DataBusKey.RocksUnloadedOnGround, 1234.4f);
            Assert.Equal(new[] { "1", "2", "3", "4" }, Shown("RocksOnGround"));
            Scene.Dispose();
            EngineLoop.Reset();

            Load("Dumper");
            Resolve<IDataBusService>().Write(DataBusKey.MaterialUnloadedOnCrusher, 42f);
            Assert.Equal(new[] { "4", "2" }, Shown("MaterialOnCrusher"));
            Assert.Empty(Shown("SandOnDumper"));
        }

        /// <summary>
        /// A replay of a Quarry loader session must go through the same licence check and log the
        /// same refusal.
        /// </summary>
        [Fact]
        public void AMachinesReplayRunsTheLicenceCheckThatRefuses()
        {
            StartLoaded(Mode.Replay, "ReplayFilePath=" + ReplayFile("SCENARIO=Quarry", "VEHICLE_TYPE=Loader", "SESSION_TIME=60"));
            Run(2);
            Assert.Contains("Error AGX Dynamics: no licence, the licence check refused", _logged);
        }

        /// <summary>
        /// F2 is held for one frame, and the test then waits, up to the default 500 frames, until
        /// some text under the telemetry canvas reads 220.
        /// </summary>
        [Fact]
        public void AMachinesInstructorScreenShowsItsTelemetry()
        {
            StartLoaded(Mode.Simulation, "SCENARIO=Circuit", "VEHICLE_TYPE=Loader", "SESSION_TIME=60");
            Input.SetKey(KeyCode.F2, true);
            Run(1);
            Input.SetKey(KeyCode.F2, false);
            var telemetry = GameObject.Find("TelemetryCanvas").transform;
            RunUntil(() => telemetry.GetComponentsInChildren<UnityEngine.UI.Text>().Any(t => t.text == "220"));
        }

        /// <summary>
        /// Finds the first load panel with a child of that name and returns the texts of its
        /// visible children, those with alpha above 0. If no panel has the readout, the result is
        /// empty.
        /// </summary>
        private static string[] Shown(string readout)
        {
            var panel = Object.FindObjectsOfType<TellaDor.HUD.HDES_IG_LoadPanel>().Select(p => p.transform.Find(readout)).FirstOrDefault(t => t != null);
            return panel == null ? new string[0] : panel.GetComponentsInChildren<UnityEngine.UI.Text>().Where(t => t.color.a > 0f).Select(t => t.text).ToArray();
        }
    }
}
