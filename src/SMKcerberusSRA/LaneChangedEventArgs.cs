using System;

namespace SMKcerberusSRA
{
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
}
