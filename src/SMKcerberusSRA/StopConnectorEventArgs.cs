/*
 * Event arguments carrying one TSPoints value in the public Point field.
 */
using System;

namespace SMKcerberusSRA
{
    public class StopConnectorEventArgs : EventArgs
    {
        public TSPoints Point;
    }
}
