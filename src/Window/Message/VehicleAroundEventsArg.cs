namespace Window.Message
{
    /// <summary>
    /// A traffic vehicle near the user: its data, its distance along the lane and the point it holds.
    /// </summary>
    public class VehicleAroundEventsArg
    {
        public TrafficVehicleData Vehicle;
        public float Distance;
        public TSPoints Point;
        public bool IsEmergencyCar;

        public VehicleAroundEventsArg(TrafficVehicleData vehicle, float distance, TSPoints point)
        {
            Vehicle = vehicle;
            Distance = distance;
            Point = point;
        }
    }
}
