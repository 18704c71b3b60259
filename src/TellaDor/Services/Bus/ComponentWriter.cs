using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    /// <summary>
    /// A writer of one vehicle component: created only when the vehicle has that component.
    /// </summary>
    public abstract class ComponentWriter<TComponent, TWriter> : IBusWriter
        where TComponent : class
        where TWriter : ComponentWriter<TComponent, TWriter>, new()
    {
        protected IDataBusService Bus { get; private set; }

        protected TComponent Component { get; private set; }

        /// <summary>
        /// The writer of the vehicle's component, or null when the vehicle has none.
        /// </summary>
        public static TWriter Create(IDataBusService bus, IVehicle vehicle)
        {
            return Create(bus, vehicle.GetInteriorComponent<TComponent>());
        }

        /// <summary>
        /// The writer of the first such component found in the main vehicle's parts, or null.
        /// </summary>
        public static TWriter CreateWithFirstFound(IDataBusService bus, IVehicleService vehicleService)
        {
            return Create(bus, vehicleService.MainVehicle.GetComponentInVehicle<TComponent>());
        }

        protected static TWriter Create(IDataBusService bus, TComponent component)
        {
            if (ObjectUtil.IsNull(component))
            {
                return null;
            }
            return new TWriter { Bus = bus, Component = component };
        }

        public abstract void Write();

        public virtual void Dispose()
        {
        }
    }
}
