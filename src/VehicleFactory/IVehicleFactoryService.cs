namespace VehicleFactory
{
    /// <summary>
    /// Builds the parts of the exercise's vehicles that are made apart from their model.
    /// </summary>
    public interface IVehicleFactoryService
    {
        IVehicleFactory MotorVehicleFactory { get; }

        IVehicleFactory UserVehicleFactory { get; }

        IVehicleFactory[] TrailerFactories { get; }
    }
}
