/*
 * Publishes the main vehicle's state onto the data bus. The orchestrator drives it:
 * InitializeInScene subscribes to infractions, breakdowns and two input actions, caches vehicle
 * components, writes static info and the belt state, builds the list of per-component writers and
 * enables the component. Each Update then writes speed, position, wipers, adherence and the
 * door-breakdown flag, and calls Write on every writer. FinalizeInScene removes the subscriptions,
 * disposes and drops the writers and disables the component again.
 */
using Rewired;
using RunwayDynamics;
using TellaDor;
using TellaDor.AppliedProperties;
using TellaDor.Bridge;
using TellaDor.Configuration;
using TellaDor.Done;
using TellaDor.Exceptions;
using TellaDor.Services;
using TellaDor.Services.Bus;
using TellaDor.Services.Infraction;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.AttachmentPoint;
using VehicleDynamics.Breakdown;
using VehicleDynamics.Components;
using VehicleDynamics.Sensor;
using VehiclePhysics;
using Zenject;
using IVehicle = VehicleDynamics.IVehicle;

public class DataBusWriter : MonoBehaviour, IInitializeInScene, IFinalizeInScene
{
    [Inject] private IDataBusService bus;
    [Inject] private IInputService input;
    [Inject] private IVehicleService vehicleService;
    [Inject] private IVehicleLightsController lightController;
    /// <summary>
    /// This and vehiclewiper below have the same injected type; Update writes one to WiperStatus
    /// and the other to Wipers.
    /// </summary>
    [Inject] private IVehicleWiperManager _wiperManager;
    [Inject] private IInfractionService infractionService;
    [Inject] private IVehicleWiperManager vehiclewiper;
    [Inject] private IOrchestrator orchestrator;
    [Inject] private ITrafficService trafficService;
    [Inject] private IConfiguration configurationService;
    [Inject] private IContextService contextService;
    [InjectOptional] private IMiningOperationsService miningOperationService;
    [InjectOptional] private IPassengersService passengersService;
    

    private IVehicle vehicleQuery;

    private IEngine engine;
    private IBreakdownController breakdownController;
    private bool[] doorsState;

    private VehicleBase vehicleBase;
    private IWheels wheels;

    /// <summary>
    /// Input action ids; each is used both to subscribe in InitializeInScene and to unsubscribe in
    /// FinalizeInScene, so the two places must stay in step.
    /// </summary>
    private const int actionRestore = 198;
    private const int actionBelt = 32;
    /// <summary>
    /// True while a door breakdown is active; set by OnVehicleBreakdown, cleared by the restore
    /// action, and published as BreakDoor by Update only when the engine is working.
    /// </summary>
    private bool _isBreakDoor;

    [Inject]
    private void Init()
    {
        SubscribeToFlow(orchestrator);
        // Keeps Update from running before InitializeInScene, since Update reads vehicleQuery and
        // writers, which are unset until then.
        enabled = false;
    }

    public void SubscribeToFlow(IOrchestrator orchestrator)
    {
        orchestrator.SubscribeInitializeInScene(this);
        orchestrator.SubscribeFinalizeInScene(this);
    }

    public void InitializeInScene()
    {
        infractionService.SubscribeAnyInfraction(OnInfraction);

        // Belt is bound to both press and release, and the handler reads the live button state, so
        // the bus follows the belt either way.
        input.SubscribeButtonPressed(RestoreAllEvent, actionRestore);
        input.SubscribeButtonPressed(SeatBeltEngaged, actionBelt);
        input.SubscribeButtonReleased(SeatBeltEngaged, actionBelt);

        vehicleQuery = vehicleService.MainVehicle.Dynamics;
        engine = vehicleQuery.GetInteriorComponent<IEngine>();
        // vehicleBase stays null when the dynamics is not a Vehicle; Adherence then writes 0.
        var vehicle = vehicleQuery as Vehicle;
        vehicleBase = vehicle != null ? vehicle.VehicleBase : null;
        wheels = vehicleQuery.GetInteriorComponent<IWheels>();
        breakdownController = vehicleService.MainVehicle.BreakdownController;
        // Breakdown and repair share one handler, which reads IsBrokenDown to tell them apart.
        breakdownController.OnBrokendown += OnVehicleBreakdown;
        breakdownController.OnRepaired += OnVehicleBreakdown;
        bus.Write(DataBusKey.VehicleStaticInfo, vehicleService.StaticInfo);
        // Seeds Belt with the current button state before any press or release; the event data is
        // not read.
        SeatBeltEngaged(new InputEventData());
        // Writers must exist before enabled is set, because Update iterates them.
        CreateWriters();

        enabled = true;
    }

    private void SeatBeltEngaged(InputEventData obj)
    {
        var beltEngaged = input.GetButton(actionBelt);
        bus.Write(DataBusKey.Belt, beltEngaged);
    }

    private void CreateWriters()
    {
        writers = new System.Collections.Generic.List<IBusWriter>();

        // AddWriter drops null results, so a factory that yields no writer leaves that entry out
        // instead of breaking Update.
        AddWriter(ComponentWriter<IIgnitionController, IgnitionWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<IEngine, EngineWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<IBulldozer, BulldozerWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<IGearbox, GearboxWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<IKickstand, KickstandWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<IFuelTank, FuelTankWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<IEngineTemperatures, EngineTemperaturesWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<IFifthWheel, FifthWheelWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<IGearPreselector, GearPreselectorWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<IAids, AidsWriter>.Create(bus, vehicleQuery));
        AddWriter(DoorsWriter.Create(bus, vehicleService));
        AddWriter(ComponentWriter<ISensorController, SensorControllerWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<ISnowPlow, SnowPlowWriter>.Create(bus, vehicleQuery));
        AddWriter(VehicleInputWriter.Create(bus, vehicleService, input));
        AddWriter(LightsWriter.Create(bus, lightController));
        AddWriter(ComponentWriter<ISpeedControlDevice, SpeedControlDeviceWriter>.Create(bus, vehicleQuery));
        AddWriter(ExtendedLightsWriter.Create(bus, vehicleService, lightController));
        AddWriter(SceneryCargoManagerWriter.Create(bus,  miningOperationService));
        // Unlike its neighbours, this writer is built from vehicleService rather than from the
        // main vehicle's dynamics.
        AddWriter(ComponentWriter<ICargo, CargoWriter>.CreateWithFirstFound(bus, vehicleService));
        AddWriter(ComponentWriter<IDumper, DumperWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<IInclinometer, InclinometerWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<ITransfer, TransferWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<IRabbitTurtleController, RabbitTurtleModeWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<IWheelLoader, WheelLoaderWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<IStabilizers, StabilizersWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<IExcavator, ExcavatorWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<IRipper, RipperWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<IMachineryBlade, MachineryBladeWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<IBackhoeLoader, BackhoeLoaderWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<IFork, ForkControllerWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<IDragForce, WindWriter>.Create(bus, vehicleQuery));
        AddWriter(TrafficWriter.Create(bus, trafficService, configurationService, contextService));
        AddWriter(PassengersWriter.Create(bus, passengersService));
        AddWriter(ComponentWriter<IRampControl, RampWriter>.Create(bus, vehicleQuery));
        // IVehicleBrakes feeds two writers, this one and ExtendedBrakesWriter below; both are
        // kept.
        AddWriter(ComponentWriter<IVehicleBrakes, BrakesWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<ILifter, AGXForkWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<IInchingPedal, InchingPedalWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<IDeadMan, DeadmanPedalWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<IVehicleBrakes, ExtendedBrakesWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<IRabbitTurtleControl, RabbitTurtleModeWriterOneSignal>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<VehicleDynamics.ComponentBasedModel.ILiftAGXSensorController, VehicleDynamics.ComponentBasedModel.LiftAGXSensorWriter>.Create(bus, vehicleQuery));
        AddWriter(ComponentWriter<IAccelerometer, VehicleDynamics.ComponentBasedModel.AccelerometerWriter>.Create(bus, vehicleQuery));
        
    }

    private void AddWriter(IBusWriter writer)
    {
        if (writer != null)
        {
            writers.Add(writer);
        }
    }

    /// <summary>
    /// Unsubscribes with the same handlers and action ids used in InitializeInScene, then disposes
    /// the writers; disabling afterwards stops Update, which would otherwise reach the null writers
    /// list.
    /// </summary>
    public void FinalizeInScene()
    {
        infractionService.UnSubscribeAnyInfraction(OnInfraction);
        breakdownController.OnBrokendown -= OnVehicleBreakdown;
        breakdownController.OnRepaired -= OnVehicleBreakdown;
        input.UnsubscribeButtonPressed(RestoreAllEvent, actionRestore);
        input.UnsubscribeButtonPressed(SeatBeltEngaged, actionBelt);
        input.UnsubscribeButtonReleased(SeatBeltEngaged, actionBelt);
        DisposeWriters();
        enabled = false;
    }

    void Update()
    {
        // These keys are rewritten every frame whether or not the value changed.
        bus.Write(DataBusKey.Velocity, vehicleQuery.VehicleRigidbody.SpeedInKilometersPerHour());
        bus.Write(DataBusKey.UserPosition, vehicleQuery.VehicleTransform.Position);
        bus.Write(DataBusKey.WiperStatus, _wiperManager.GetWiperStatus());
        bus.Write(DataBusKey.Wipers, vehiclewiper.GetWiperStatus());
        bus.Write(DataBusKey.Adherence, Adherence());
        // BreakDoor is true only with an engine present and working and a door breakdown active;
        // e.g. a broken door with the engine off publishes false, and starting the engine later
        // flips it to true.
        var DoorBreakIsEngine = engine != null && engine.IsWorking() ? true : false;
        bus.Write(DataBusKey.BreakDoor, DoorBreakIsEngine && _isBreakDoor );
        
        
        // Writers run in the order CreateWriters added them.
        var writersCount = writers.Count;
        for (int i = 0; i < writersCount; i++)
        {
            writers[i].Write();
        }
    }

    /// <summary>
    /// Mean grip over the vehicle's wheel count; wheels with no ground material add nothing but
    /// still count. E.g. four wheels, three on grip 0.8 and one with no material: 2.4 / 4 = 0.6.
    /// </summary>
    private float Adherence()
    {
        // Without a Vehicle base there is no wheel count to divide by, so 0 is returned.
        if (vehicleBase == null)
        {
            return 0;
        }

        float groundMaterialsAverage = 0;
        foreach (VehicleDynamics.Components.IWheelState wheelState in wheels.WheelStates())
        {
            if (ObjectUtil.IsNotNull(wheelState.groundMaterial))
            {
                groundMaterialsAverage += wheelState.groundMaterial.grip;
            }
        }

        return groundMaterialsAverage / vehicleBase.wheelCount;
    }

    /// <summary>
    /// Clears the door flag and publishes false immediately, without waiting for a repair event.
    /// </summary>
    private void RestoreAllEvent(InputEventData inputEventData)
    {
        _isBreakDoor = false;
        bus.Write(DataBusKey.BreakDoor, _isBreakDoor);
    }

    void OnInfraction(InfractionEventData obj)
    {
        bus.Write(DataBusKey.Infraction, obj);
    }

    void OnVehicleBreakdown(Breakdown obj)
    {
        // Only a door breakdown touches the BreakDoor key; every breakdown or repair is still
        // forwarded whole under Breakdown.
        if(obj.Id==Id.DoorBroken)
        {
            _isBreakDoor = obj.IsBrokenDown;
            bus.Write(DataBusKey.BreakDoor, _isBreakDoor);
        }
        bus.Write(DataBusKey.Breakdown, obj);
    }

    /// <summary>
    /// Null before CreateWriters and after DisposeWriters.
    /// </summary>
    private System.Collections.Generic.List<IBusWriter> writers;

    /// <summary>
    /// Disposes each writer, then drops the list so it is rebuilt on the next InitializeInScene.
    /// </summary>
    private void DisposeWriters()
    {
        var count = writers.Count;
        for (int i = 0; i < count; i++)
        {
            writers[i].Dispose();
        }

        writers.Clear();
        writers = null;
    }
}
