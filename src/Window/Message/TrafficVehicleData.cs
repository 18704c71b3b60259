/*
 * Plain data for one traffic vehicle: its lane vehicle type, speed, depth and height. The
 * constructor sets all four, but they stay public and mutable afterwards.
 */
namespace Window.Message
{
    public class TrafficVehicleData
    {
        public TSLaneInfo.VehicleType Type;
        public float Speed;
        public float Depth;
        public float Height;

        public TrafficVehicleData(TSLaneInfo.VehicleType type, float speed, float depth, float height)
        {
            Type = type;
            Speed = speed;
            Depth = depth;
            Height = height;
        }
    }
}
