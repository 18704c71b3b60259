using System.Collections.Generic;
using System.Xml.Serialization;
using VehicleBuilder;

namespace VehicleDatabase.DataModel
{
    public class Vehicle : ItemWithVariables
    {
    }

    public class MotorVehicle : Vehicle
    {
    }

    public class Trailer : Vehicle
    {
    }

    /// <summary>
    /// A vehicle as the user chooses it: a motor vehicle and its trailers, under a menu key.
    /// </summary>
    public class UserVehicle : ItemWithVariables
    {
        [XmlAttribute]
        public string key;

        [XmlAttribute]
        public int motorVehicleId;

        public List<int> trailersId = new List<int>();
    }

    /// <summary>
    /// The vehicle database: motor vehicles, trailers and the user vehicles made of them.
    /// </summary>
    public class UserData
    {
        public MotorVehicleCollection motorVehicles = new MotorVehicleCollection();
        public TrailerCollection trailers = new TrailerCollection();
        public UserVehicleCollection userVehicles = new UserVehicleCollection();
    }

    /// <summary>
    /// The menu keys of the user vehicles.
    /// </summary>
    public static class MenuKey
    {
        public static readonly string Car = "Car";
    }
}
