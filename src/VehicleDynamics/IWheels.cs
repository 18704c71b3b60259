namespace VehicleDynamics
{
    public partial interface IWheels
    {
        Components.IWheelState[] WheelStates();

        /// <summary>
        /// The index in WheelStates of the wheel on that axle and side.
        /// </summary>
        int GetWheelIndex(int axle, WheelPosition position);
    }
}
