/*
 * Turns light ids into bus writers. Each id becomes a function that asks the lights controller for
 * that light's status on every write, and is paired by index with a bus key.
 */
using System;

namespace TellaDor.Services.Bus
{
    public static class LightsWriter
    {
        /// <summary>
        /// Paired by position with Lights: entry i of one goes with entry i of the other, so
        /// reorder both together.
        /// </summary>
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

        /// <summary>
        /// Keys and ids must line up. The writer loops over keys, so fewer ids than keys fails on
        /// the missing index, while extra ids are never read.
        /// </summary>
        public static IBusWriter Create(IDataBusService bus, IVehicleLightsController lights, DataBusKey[] keys, VehicleLightsController.LightID[] ids)
        {
            if (ObjectUtil.IsNull(lights))
            {
                return null;
            }
            return new SourceWriter(bus, keys, Array.ConvertAll(ids, id => (Func<object>)(() => lights.GetLightStatus(id))));
        }
    }
}
