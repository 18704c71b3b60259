/*
 * Serializable settings attached to a route, written as Route's info element.
 */
using System;

namespace RouteCreator
{
    [Serializable]
    public class RouteInfo
    {
        /// <summary>
        /// Traffic vehicle type ids, stored as ints by RouteCreatorManager.
        /// </summary>
        public int[] vehicleType;
        public int loopType;
        public float speed;
        public int amount;
        public float frecuency;
        public string name = string.Empty;
    }

}
