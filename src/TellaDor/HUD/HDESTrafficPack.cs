/*
 * Declares descriptor types, one per dashboard group: lights, speed limiter and cruise control,
 * pressure and heat, brakes and driving aids, RPM, trailer, vehicle type and velocity. Each type
 * only holds references to the Image, Needle, UnitsDisplay and VehicleGroup elements of its group
 * and has no methods of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Sirenix.OdinInspector;
using TellaDor;
using Zenject;
using TellaDor.Event;
using TMPro;

namespace TellaDor.HUD
{
    public class HDES_TP_Lights : AbstractHComponentDescriptor
    {
        public Image BeamLights;
        public Image FullBeamLights;
        public Image FrontFogLights;
        public Image RearFogLights;
        public Image PositionLights;
        public Image Warning;
        public Image lightsFailure;
        public Image LeftBlinker;
        public Image RightBlinker;
    }

    public class HDES_TP_OnboardTechnology : AbstractHComponentDescriptor
    {
        /// <summary>
        /// The two UnitsDisplay fields carry the limiter and cruise-control speed readouts. The
        /// Image fields that follow are the matching indicator icons.
        /// </summary>
        public UnitsDisplay LimiterSpeed;
        public UnitsDisplay CruiseControlSpeed;
        public Image LimiterImage;
        public Image CruiseControlImage;
        public Image TempomatArtImage;
    }

    public class HDES_TP_PressionHeatBatteryOthers : AbstractHComponentDescriptor
    {
        public Image BatteryFailure;
        public Image OilFailure;
        public Image BrokenWheel;
        public Image BrokenRearview;
        public Image FuelFailure;
        public Image OverHeatedMotor;
        /// <summary>
        /// Heat and pressure are shown as Needle references, while the remaining fields are on/off
        /// style images or arrays of level images.
        /// </summary>
        public Needle HeatNeedle;
        public Needle BarNeedle;
        public Image[] OilOKLevel;
        public Image[] BatteryOkLevel;
        public Image OilOkLogo;
        public Image BatteryOkLogo;
        public Image LowCooling;
        public Image MotorPreheating;
        public Image MotorFailure;
        public Image MotorOilPressure;
    }

    public class HDES_TP_RetarderAbsAsrOthers : AbstractHComponentDescriptor
    {
        public Image HandBrake;
        public Image ASR;
        public Image ABS;
        public Image ESP;
        public Image ASREngaged;
        public Image ESPEngaged;
        public Image Belt;
        public Image ServiceBrake;
        public Image DifferentialLock;
        public Image StabilitySensor;
        public Image Wiper;
        public Image TirePressure;
        public Image SteeringSystemFailure;
        public Image StopRequestedCommon;
        public Image StopRequestedHandicapped;
        public Image WheelMisalingnment;
        public Image Puncture;
        public Image SuspensionFailure;
        public Image ClutchBroken;
        public Image LockedDoors;
        public Image AdditionalInfoFrame;
        public Image RetarderLogo;
        /// <summary>
        /// An array, so the number of retarder level images is whatever is assigned to it rather
        /// than a fixed count.
        /// </summary>
        public Image[] RetarderLevels;
        public Image RetarderTorque;
    }

    public class HDES_TP_RPM : AbstractHComponentDescriptor
    {
        public Needle RPMNeedle;
    }

    public class HDES_TP_Trailer : AbstractHComponentDescriptor
    {
        // Simulation
        public Image OpenningBox;

        // Information
        public Image TrailerBrake;
        public Image LockedSubject;
        public Image UnlockedSubject;
        public Image LockSubject;
    }

    public class HDES_TP_VehicleType : AbstractHComponentDescriptor
    {
        /// <summary>
        /// One VehicleGroup per vehicle kind, kept apart from the single Image indicators declared
        /// below.
        /// </summary>
        public VehicleGroup TruckSprite;
        public VehicleGroup RigidInterurbanBus;
        public VehicleGroup BiarticulatedUrbanBus;
        public VehicleGroup ArticulatedUrbanBus;
        public VehicleGroup RigidUrbanBus;
        public VehicleGroup MiniBus;
        public VehicleGroup MiniBusVan;
        public VehicleGroup SnowplowPusher;
        public VehicleGroup SnowplowPlow;
        public VehicleGroup RigidInterurbanBusWithTrailer;

        // Simulation
        public Image OpenningBox;

        // Information
        public Image TrailerBrake;
        /// <summary>
        /// These three lock fields, together with OpenningBox and TrailerBrake above, are the same
        /// trailer fields that HDES_TP_Trailer declares. They are repeated here rather than shared
        /// through a common base.
        /// </summary>
        public Image LockedSubject;
        public Image UnlockedSubject;
        public Image LockSubject;

        // Urban Bus
        public Image BusFrontDoor;
        public Image BusBackDoor;
    }

    public class HDES_TP_Velocity : AbstractHComponentDescriptor
    {
        public Needle VelocityNeedle;
    }
}
