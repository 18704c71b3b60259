using System.Collections.Generic;

namespace SMKcerberusSRA
{
    /// <summary>
    /// The lane the user drives on: its index, lane, direction, the vehicle types it allows and
    /// the connector the user is on, if any.
    /// </summary>
    public class LaneInfo
    {
        public int Id;
        public TSLaneInfo Lane;
        public int LaneDirection;
        public List<TSLaneInfo.VehicleType> AllowedVehicleTypes;
        public TSLaneConnector Connector;
    }
}
