/*
 * Chooses the pedal source once, at creation: the vehicle dynamics' own input component when
 * present, otherwise the input service's axes. It writes gas, brake and clutch in that order.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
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
            // The action ids are looked up once here and captured, so each write only reads the
            // axes.
            int throttle = input.GetActionId("Throttle"), brake = input.GetActionId("Brake"), clutch = input.GetActionId("Clutch");
            return new SourceWriter(bus, Keys, () => input.GetAxis(throttle), () => input.GetAxis(brake), () => input.GetAxis(clutch));
        }
    }
}
