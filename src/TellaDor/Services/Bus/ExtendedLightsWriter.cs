/*
 * Builds a bus writer for the front and back work lights. It gives none when the main vehicle has
 * no lights descriptor or its descriptor lists no work lights at all.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    /// <summary>
    /// The work lights, for a vehicle whose lights have some.
    /// </summary>
    public static class ExtendedLightsWriter
    {
        public static IBusWriter Create(IDataBusService bus, IVehicleService vehicleService, IVehicleLightsController lights)
        {
            var descriptor = vehicleService.MainVehicle.GetComponentInVehicle<VehicleLightsDescriptor>();
            // One side is enough: 0 front and 2 back work lights sum to 2, so a writer is still
            // made and both keys are written.
            if (ObjectUtil.IsNull(descriptor) || descriptor.FrontWorkLights.Length + descriptor.BackWorkLights.Length == 0)
            {
                return null;
            }
            return LightsWriter.Create(bus, lights, new[] { DataBusKey.FrontWorkLights, DataBusKey.BackWorkLights },
                new[] { VehicleLightsController.LightID.FrontWorkLight, VehicleLightsController.LightID.BackWorkLight });
        }
    }
}
