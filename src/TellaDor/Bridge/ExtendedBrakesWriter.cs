using TellaDor.Services.Bus;
using VehicleDynamics;

namespace TellaDor.Bridge
{
    /// <summary>
    /// The brake pressure: the higher of the two axles' brake force.
    /// </summary>
    public class ExtendedBrakesWriter : ComponentWriter<IVehicleBrakes, ExtendedBrakesWriter>
    {
        public override void Write() => Bus.Write(DataBusKey.BrakePressure, UnityEngine.Mathf.Max(Component.FrontBrake, Component.RearBrake));
    }
}
