namespace VehicleDatabase.DataModel
{
    /// <summary>
    /// The vehicle database: motor vehicles, trailers and the user vehicles made of them.
    /// </summary>
    public class UserData
    {
        public MotorVehicleCollection motorVehicles = new MotorVehicleCollection();
        public TrailerCollection trailers = new TrailerCollection();
        public UserVehicleCollection userVehicles = new UserVehicleCollection();
    }
}
