/*
 * Event arguments carrying one TSTrafficLight in the public TrafficLight field.
 */
using System;

namespace SMKcerberusSRA
{
    public class TrafficLightEventArgs : EventArgs
    {
        public TSTrafficLight TrafficLight;
    }
}
