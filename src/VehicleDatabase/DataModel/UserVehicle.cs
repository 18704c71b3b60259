using System.Collections.Generic;
using System.Xml.Serialization;
using VehicleBuilder;

namespace VehicleDatabase.DataModel
{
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
}
