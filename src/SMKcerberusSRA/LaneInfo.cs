using System;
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

    /// <summary>
    /// The user reached another lane point; connector indices are -1 off connectors. Direction is 1
    /// along the lane and -1 against it.
    /// </summary>
    public class LaneChangedEventArgs : EventArgs
    {
        public int Lane;
        public int Connector;
        public int Point;
        public int PreviousLane;
        public int PreviousConnector;
        public int LaneDirection;
    }

    public class StopConnectorEventArgs : EventArgs
    {
        public TSPoints Point;
    }

    public class TrafficLightEventArgs : EventArgs
    {
        public TSTrafficLight TrafficLight;
    }

    public class YieldConnectorEventArgs : EventArgs
    {
    }
}
