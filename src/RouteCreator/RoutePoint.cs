/*
 * A route position tagged with the lane and lane point it came from and an optional turn
 * direction. Direction and both ids serialize as XML attributes, and position as a child element.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

namespace RouteCreator
{
    [Serializable]
    public partial class RoutePoint
    {
        [XmlAttribute("direction")]
        public Direction direction;
        [XmlAttribute("laneId")]
        public int laneId;
        [XmlAttribute("pointId")]
        public int pointId;
        public Vector3 position;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor. It leaves laneId and pointId at 0,
        /// whereas the position-only constructor sets both to -1.
        /// </summary>
        public RoutePoint()
        {
            position = Vector3.zero;
            direction = Direction.None;
        }

        public RoutePoint(Vector3 position) : this(position, -1, -1, Direction.None) { }

        public RoutePoint(Vector3 position, int laneId, int pointId) : this(position, laneId, pointId, Direction.None) { }

        public RoutePoint(Vector3 position, int laneId, int pointId, Direction direction)
        {
            this.position = position;
            this.laneId = laneId;
            this.pointId = pointId;
            this.direction = direction;
        }

        public enum Direction
        {
            /// <summary>
            /// None marks a plain point, and Route.InitialRotation skips points with any other
            /// value.
            /// </summary>
            Left, Right, Straight, None
        }
    }

}
