/*
 * Groups the traffic vehicle ids, valued 0 to 6 in listed order.
 */
namespace VehicleFactory
{
    public class TrafficVehicleInfo
    {
        public enum Id
        {
            CRV,
            Mixta3CX,
            Dumper,
            Ambulance,
            Bicycle,
            Pedestrian,
            Train
        }
    }
}
