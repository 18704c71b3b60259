/*
 * Names the values carried on the data bus: each key wraps one string, and the static fields are
 * the fixed set the writers use, each string equal to its field name. Equals and GetHashCode are
 * not overridden, so plain equality compares instances; DataBusKeyComparer compares by string
 * instead. Writer classes pair these keys with component values in their Write methods, and a few
 * keys are written by more than one writer.
 */
namespace TellaDor
{
    /// <summary>
    /// The name of a value on the data bus.
    /// </summary>
    public class DataBusKey
    {
        /// <summary>
        /// Readonly, so a key's name cannot change after construction, which keeps the hash used by
        /// DataBusKeyComparer stable.
        /// </summary>
        public readonly string key;

        /// <summary>
        /// Accepts any string, including null or a duplicate of an existing key; a null key makes
        /// DataBusKeyComparer.GetHashCode throw.
        /// </summary>
        public DataBusKey(string key)
        {
            this.key = key;
        }

        /// <summary>
        /// Returns the bare name, e.g. DataBusKey.Odometer prints as "Odometer".
        /// </summary>
        public override string ToString()
        {
            return key;
        }

        /// <summary>
        /// AidsWriter writes Abs, Esp and Asr together from the IAids component.
        /// </summary>
        public static readonly DataBusKey Abs = new DataBusKey("Abs");
        public static readonly DataBusKey AccumulateEmissions = new DataBusKey("AccumulateEmissions");
        public static readonly DataBusKey AccumulatedConsumption = new DataBusKey("AccumulatedConsumption");
        public static readonly DataBusKey Adherence = new DataBusKey("Adherence");
        public static readonly DataBusKey Asr = new DataBusKey("Asr");
        public static readonly DataBusKey AsrEngaged = new DataBusKey("AsrEngaged");
        /// <summary>
        /// GearboxWriter writes the automatic mode here as its integer value.
        /// </summary>
        public static readonly DataBusKey AutomaticGear = new DataBusKey("AutomaticGear");
        public static readonly DataBusKey AverageFuelConsumption = new DataBusKey("AverageFuelConsumption");
        public static readonly DataBusKey AverageVelocity = new DataBusKey("AverageVelocity");
        public static readonly DataBusKey BackWorkLights = new DataBusKey("BackWorkLights");
        public static readonly DataBusKey BatteryFailure = new DataBusKey("BatteryFailure");
        public static readonly DataBusKey BatteryLevel = new DataBusKey("BatteryLevel");
        public static readonly DataBusKey BeamLights = new DataBusKey("BeamLights");
        public static readonly DataBusKey Belt = new DataBusKey("Belt");
        /// <summary>
        /// MachineryBladeWriter writes the blade's LiftInput here.
        /// </summary>
        public static readonly DataBusKey BladeLift = new DataBusKey("BladeLift");
        public static readonly DataBusKey BrakePedal = new DataBusKey("BrakePedal");
        public static readonly DataBusKey BrakePressure = new DataBusKey("BrakePressure");
        public static readonly DataBusKey BreakDoor = new DataBusKey("BreakDoor");
        public static readonly DataBusKey Breakdown = new DataBusKey("Breakdown");
        public static readonly DataBusKey BrokenRearview = new DataBusKey("BrokenRearview");
        public static readonly DataBusKey BrokenWheel = new DataBusKey("BrokenWheel");
        public static readonly DataBusKey BusBackDoors = new DataBusKey("BusBackDoors");
        public static readonly DataBusKey BusFrontDoor = new DataBusKey("BusFrontDoor");
        /// <summary>
        /// Shared by BackhoeLoaderWriter and ExcavatorWriter, both from BucketFill, and by
        /// CargoWriter, from FillLevel().
        /// </summary>
        public static readonly DataBusKey CargoFillRate = new DataBusKey("CargoFillRate");
        public static readonly DataBusKey CargosMoved = new DataBusKey("CargosMoved");
        public static readonly DataBusKey ClutchPedal = new DataBusKey("ClutchPedal");
        public static readonly DataBusKey CollisionAccelerationAverage = new DataBusKey("CollisionAccelerationAverage");
        /// <summary>
        /// DeadmanPedalWriter writes the IDeadMan pedal value here.
        /// </summary>
        public static readonly DataBusKey DeadmanPedal = new DataBusKey("DeadmanPedal");
        /// <summary>
        /// TransferWriter writes DifferentialLock together with Transfer.
        /// </summary>
        public static readonly DataBusKey DifferentialLock = new DataBusKey("DifferentialLock");
        /// <summary>
        /// SensorControllerWriter writes DistanceTraveled and Odometer together.
        /// </summary>
        public static readonly DataBusKey DistanceTraveled = new DataBusKey("DistanceTraveled");
        public static readonly DataBusKey Doors = new DataBusKey("Doors");
        /// <summary>
        /// DumperWriter writes the dumper's DumpPosition here.
        /// </summary>
        public static readonly DataBusKey DumpPosition = new DataBusKey("DumpPosition");
        public static readonly DataBusKey Emissions = new DataBusKey("Emissions");
        /// <summary>
        /// EngineWriter writes this from IsWorking(), alongside RPM.
        /// </summary>
        public static readonly DataBusKey EngineRunning = new DataBusKey("EngineRunning");
        public static readonly DataBusKey Esp = new DataBusKey("Esp");
        public static readonly DataBusKey EspEngaged = new DataBusKey("EspEngaged");
        /// <summary>
        /// FifthWheelWriter writes IsCoupled here.
        /// </summary>
        public static readonly DataBusKey FifthWheel = new DataBusKey("FifthWheel");
        /// <summary>
        /// FuelTankWriter's key, which is separate from CargoFillRate.
        /// </summary>
        public static readonly DataBusKey FillRate = new DataBusKey("FillRate");
        public static readonly DataBusKey FrontFogLights = new DataBusKey("FrontFogLights");
        public static readonly DataBusKey FrontWorkLights = new DataBusKey("FrontWorkLights");
        public static readonly DataBusKey FuelFailure = new DataBusKey("FuelFailure");
        public static readonly DataBusKey FuelRate = new DataBusKey("FuelRate");
        public static readonly DataBusKey FullBeamLights = new DataBusKey("FullBeamLights");
        public static readonly DataBusKey GasPedal = new DataBusKey("GasPedal");
        /// <summary>
        /// Written by both GearboxWriter, from Gear(), and BulldozerWriter, from its Gear property.
        /// </summary>
        public static readonly DataBusKey Gear = new DataBusKey("Gear");
        public static readonly DataBusKey GearInSecuencial = new DataBusKey("GearInSecuencial");
        /// <summary>
        /// BrakesWriter writes the flag here and the same state as 1f or 0f under HandBrakeRaw.
        /// </summary>
        public static readonly DataBusKey HandBrake = new DataBusKey("HandBrake");
        public static readonly DataBusKey HandBrakeRaw = new DataBusKey("HandBrakeRaw");
        /// <summary>
        /// IgnitionWriter writes the ignition Status cast to int.
        /// </summary>
        public static readonly DataBusKey IgnitionKey = new DataBusKey("IgnitionKey");
        /// <summary>
        /// InchingPedalWriter writes the inching pedal value here.
        /// </summary>
        public static readonly DataBusKey InchingPedal = new DataBusKey("InchingPedal");
        public static readonly DataBusKey Infraction = new DataBusKey("Infraction");
        /// <summary>
        /// GearboxWriter always writes this as the opposite of IsManual.
        /// </summary>
        public static readonly DataBusKey IsAutomatic = new DataBusKey("IsAutomatic");
        public static readonly DataBusKey IsGearboxShifting = new DataBusKey("IsGearboxShifting");
        public static readonly DataBusKey IsManual = new DataBusKey("IsManual");
        /// <summary>
        /// GearPreselectorWriter writes IsPreselected here.
        /// </summary>
        public static readonly DataBusKey IsPreselectedGear = new DataBusKey("IsPreselectedGear");
        public static readonly DataBusKey IsTrailerBrake = new DataBusKey("IsTrailerBrake");
        /// <summary>
        /// KickstandWriter writes IsDown here.
        /// </summary>
        public static readonly DataBusKey Kickstand = new DataBusKey("Kickstand");
        public static readonly DataBusKey LeftBlinkerLights = new DataBusKey("LeftBlinkerLights");
        /// <summary>
        /// ForkControllerWriter writes the fork's Height here.
        /// </summary>
        public static readonly DataBusKey LiftDisplacement = new DataBusKey("LiftDisplacement");
        public static readonly DataBusKey LowCooling = new DataBusKey("LowCooling");
        /// <summary>
        /// AGXForkWriter writes the lifter's MassLoaded here.
        /// </summary>
        public static readonly DataBusKey MassLoaded = new DataBusKey("MassLoaded");
        public static readonly DataBusKey MaterialUnloadedOnCrusher = new DataBusKey("MaterialUnloadedOnCrusher");
        public static readonly DataBusKey MaxPitching = new DataBusKey("MaxPitching");
        public static readonly DataBusKey MaxRolling = new DataBusKey("MaxRolling");
        public static readonly DataBusKey MotorOilPressure = new DataBusKey("MotorOilPressure");
        /// <summary>
        /// EngineTemperaturesWriter writes OilTemperature here and WaterTemperature under
        /// MotorWTem.
        /// </summary>
        public static readonly DataBusKey MotorOilTem = new DataBusKey("MotorOilTem");
        public static readonly DataBusKey MotorPreheating = new DataBusKey("MotorPreheating");
        public static readonly DataBusKey MotorWTem = new DataBusKey("MotorWTem");
        public static readonly DataBusKey Odometer = new DataBusKey("Odometer");
        public static readonly DataBusKey OilFailure = new DataBusKey("OilFailure");
        public static readonly DataBusKey OilLevel = new DataBusKey("OilLevel");
        /// <summary>
        /// InclinometerWriter writes Pitching and Rolling together.
        /// </summary>
        public static readonly DataBusKey Pitching = new DataBusKey("Pitching");
        public static readonly DataBusKey PositionLights = new DataBusKey("PositionLights");
        public static readonly DataBusKey RipperLift = new DataBusKey("RipperLift");
        /// <summary>
        /// EngineWriter writes Rpm() here.
        /// </summary>
        public static readonly DataBusKey RPM = new DataBusKey("RPM");
        public static readonly DataBusKey Range = new DataBusKey("Range");
        public static readonly DataBusKey RearFogLights = new DataBusKey("RearFogLights");
        /// <summary>
        /// SpeedControlDeviceWriter writes the Retarder value here.
        /// </summary>
        public static readonly DataBusKey Retarder = new DataBusKey("Retarder");
        public static readonly DataBusKey RetarderTorque = new DataBusKey("RetarderTorque");
        public static readonly DataBusKey RightBlinkerLights = new DataBusKey("RightBlinkerLights");
        public static readonly DataBusKey RocksUnloadedOnDumper = new DataBusKey("RocksUnloadedOnDumper");
        public static readonly DataBusKey RocksUnloadedOnGround = new DataBusKey("RocksUnloadedOnGround");
        public static readonly DataBusKey Rolling = new DataBusKey("Rolling");
        public static readonly DataBusKey SandUnloadedOnDumper = new DataBusKey("SandUnloadedOnDumper");
        public static readonly DataBusKey SandUnloadedOnGround = new DataBusKey("SandUnloadedOnGround");
        public static readonly DataBusKey SnowVolumeAccumulated = new DataBusKey("SnowVolumeAccumulated");
        public static readonly DataBusKey StabilitySensor = new DataBusKey("StabilitySensor");
        public static readonly DataBusKey StabilizersMoving = new DataBusKey("StabilizersMoving");
        /// <summary>
        /// RampWriter writes the ramp control's Status here.
        /// </summary>
        public static readonly DataBusKey StatusRamp = new DataBusKey("StatusRamp");
        public static readonly DataBusKey StopBrake = new DataBusKey("StopBrake");
        public static readonly DataBusKey StopRequestedByCommon = new DataBusKey("StopRequestedByCommon");
        public static readonly DataBusKey StopRequestedByHandicapped = new DataBusKey("StopRequestedByHandicapped");
        public static readonly DataBusKey TimeTravelInMinutes = new DataBusKey("TimeTravelInMinutes");
        public static readonly DataBusKey TirePressureFailure = new DataBusKey("TirePressureFailure");
        public static readonly DataBusKey TrafficIntensity = new DataBusKey("TrafficIntensity");
        public static readonly DataBusKey Transfer = new DataBusKey("Transfer");
        /// <summary>
        /// Both RabbitTurtleModeWriter and RabbitTurtleModeWriterOneSignal write IsTurtle here,
        /// each from a different component interface.
        /// </summary>
        public static readonly DataBusKey TurtleMode = new DataBusKey("TurtleMode");
        public static readonly DataBusKey UserPosition = new DataBusKey("UserPosition");
        public static readonly DataBusKey VehicleStaticInfo = new DataBusKey("VehicleStaticInfo");
        public static readonly DataBusKey Velocity = new DataBusKey("Velocity");
        public static readonly DataBusKey WarningLights = new DataBusKey("WarningLights");
        public static readonly DataBusKey WheelDeltaAngle = new DataBusKey("WheelDeltaAngle");
        public static readonly DataBusKey WindSpeed = new DataBusKey("WindSpeed");
        public static readonly DataBusKey WiperStatus = new DataBusKey("WiperStatus");
        public static readonly DataBusKey Wipers = new DataBusKey("Wipers");
        public static readonly DataBusKey WrongGearShift = new DataBusKey("WrongGearShift");
    }
}
