using System;
using System.Linq;
using TellaDor.Configuration;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    /// <summary>
    /// Writes each key's value as read from its source every time.
    /// </summary>
    public class SourceWriter : IBusWriter
    {
        private readonly IDataBusService _bus;
        private readonly DataBusKey[] _keys;
        private readonly Func<object>[] _values;

        public SourceWriter(IDataBusService bus, DataBusKey[] keys, params Func<object>[] values)
        {
            _bus = bus;
            _keys = keys;
            _values = values;
        }

        public void Write()
        {
            for (int i = 0; i < _keys.Length; i++)
            {
                _bus.Write(_keys[i], _values[i]());
            }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The driver's pedals: the vehicle's own, or the input's when the vehicle reads none.
    /// </summary>
    public static class VehicleInputWriter
    {
        private static readonly DataBusKey[] Keys = { DataBusKey.GasPedal, DataBusKey.BrakePedal, DataBusKey.ClutchPedal };

        public static IBusWriter Create(IDataBusService bus, IVehicleService vehicleService, IInputService input)
        {
            var pedals = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleInput>();
            if (pedals != null)
            {
                return new SourceWriter(bus, Keys, () => pedals.Throttle(), () => pedals.Brake(), () => pedals.ClutchPedal());
            }
            int throttle = input.GetActionId("Throttle"), brake = input.GetActionId("Brake"), clutch = input.GetActionId("Clutch");
            return new SourceWriter(bus, Keys, () => input.GetAxis(throttle), () => input.GetAxis(brake), () => input.GetAxis(clutch));
        }
    }

    public static class LightsWriter
    {
        private static readonly DataBusKey[] Keys =
        {
            DataBusKey.PositionLights, DataBusKey.BeamLights, DataBusKey.FullBeamLights, DataBusKey.FrontFogLights,
            DataBusKey.RearFogLights, DataBusKey.LeftBlinkerLights, DataBusKey.RightBlinkerLights, DataBusKey.WarningLights
        };

        private static readonly VehicleLightsController.LightID[] Lights =
        {
            VehicleLightsController.LightID.SideLight, VehicleLightsController.LightID.DippedBeam, VehicleLightsController.LightID.FullBeam,
            VehicleLightsController.LightID.FrontFog, VehicleLightsController.LightID.RearFog, VehicleLightsController.LightID.LeftBlinker,
            VehicleLightsController.LightID.RightBlinker, VehicleLightsController.LightID.Warning
        };

        public static IBusWriter Create(IDataBusService bus, IVehicleLightsController lights)
        {
            return Create(bus, lights, Keys, Lights);
        }

        public static IBusWriter Create(IDataBusService bus, IVehicleLightsController lights, DataBusKey[] keys, VehicleLightsController.LightID[] ids)
        {
            if (ObjectUtil.IsNull(lights))
            {
                return null;
            }
            return new SourceWriter(bus, keys, Array.ConvertAll(ids, id => (Func<object>)(() => lights.GetLightStatus(id))));
        }
    }

    /// <summary>
    /// The work lights, for a vehicle whose lights have some.
    /// </summary>
    public static class ExtendedLightsWriter
    {
        public static IBusWriter Create(IDataBusService bus, IVehicleService vehicleService, IVehicleLightsController lights)
        {
            var descriptor = vehicleService.MainVehicle.GetComponentInVehicle<VehicleLightsDescriptor>();
            if (ObjectUtil.IsNull(descriptor) || descriptor.FrontWorkLights.Length + descriptor.BackWorkLights.Length == 0)
            {
                return null;
            }
            return LightsWriter.Create(bus, lights, new[] { DataBusKey.FrontWorkLights, DataBusKey.BackWorkLights },
                new[] { VehicleLightsController.LightID.FrontWorkLight, VehicleLightsController.LightID.BackWorkLight });
        }
    }

    /// <summary>
    /// The material unloaded in a mining exercise, where the mining operations run (the fake
    /// service has no cargo manager).
    /// </summary>
    public static class SceneryCargoManagerWriter
    {
        public static IBusWriter Create(IDataBusService bus, IMiningOperationsService miningOperations)
        {
            var cargo = ObjectUtil.IsNull(miningOperations) ? null : miningOperations.GetCargoManager();
            if (ObjectUtil.IsNull(cargo))
            {
                return null;
            }
            return new SourceWriter(bus,
                new[] { DataBusKey.SandUnloadedOnGround, DataBusKey.SandUnloadedOnDumper, DataBusKey.RocksUnloadedOnGround, DataBusKey.RocksUnloadedOnDumper, DataBusKey.MaterialUnloadedOnCrusher },
                () => cargo.SandUnloadedOnGround, () => cargo.SandUnloadedOnDumper, () => cargo.RocksUnloadedOnGround, () => cargo.RocksUnloadedOnDumper, () => cargo.MaterialUnloadedOnCrusher);
        }
    }

    /// <summary>
    /// The stops the bus passengers ask for, where there are passengers.
    /// </summary>
    public static class PassengersWriter
    {
        public static IBusWriter Create(IDataBusService bus, IPassengersService passengers)
        {
            if (ObjectUtil.IsNull(passengers))
            {
                return null;
            }
            return new SourceWriter(bus, new[] { DataBusKey.StopRequestedByCommon, DataBusKey.StopRequestedByHandicapped },
                () => passengers.StopRequestedByCommon, () => passengers.StopRequestedByHandicapped);
        }
    }

    /// <summary>
    /// The traffic intensity, in an exercise whose scenario has traffic.
    /// </summary>
    public static class TrafficWriter
    {
        private const string ScenarioParam = "SCENARIO";

        public static IBusWriter Create(IDataBusService bus, ITrafficService traffic, IConfiguration configuration, IContextService context)
        {
            if (ObjectUtil.IsNull(traffic) || !context.OriginalExerciseParameteres.TryGetValue(ScenarioParam, out var scenario)
                || configuration.OriginalSimParametersDB.GetParamByID(ScenarioParam).Values.FirstOrDefault(v => v.Value == scenario)?.HasTraffic != "1")
            {
                return null;
            }
            return new SourceWriter(bus, new[] { DataBusKey.TrafficIntensity }, () => traffic.TrafficIntensity);
        }
    }
}
