/*
 * Holds an ordered list of route points plus a RouteInfo, and builds the list by appending lane
 * slices and lane connectors, each added in reverse order. Callers read the points by index or by
 * enumeration, and InitialRotation uses them to face from the first point toward the next plain
 * point. The route serializes as an info element followed by a points element and reads them back
 * in that same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

namespace RouteCreator
{

    [Serializable]
    public class Route : IEnumerable<RoutePoint>, IXmlSerializable
    {

        public RouteInfo info;

        private List<RoutePoint> points;

        public Route()
        {
            info = new RouteInfo();
            points = new List<RoutePoint>();
        }

        public void Add(TSLaneInfo lane, int laneId, int fromId, int toId)
        {
            // The range is inclusive. For example, fromId 2 and toId 5 give length 4, so points 2
            // to 5 are taken and tagged with pointIds 2 to 5, since i counts from 0 within the
            // slice, then appended as 5, 4, 3, 2. When toId is below fromId the length is not
            // positive and nothing is added.
            int length = toId - fromId + 1;

            var newRoutePoints = lane
                .points
                .Skip(fromId)
                .Take(length)
                .Select((p, i) =>
                    new RoutePoint(p.point, laneId, i + fromId)
            )
                .Reverse();

            points.AddRange(newRoutePoints);
        }

        public void Add(TSLaneConnector connector)
        {
            // Connector points carry no lane or point id, because the one-argument constructor
            // sets both to -1.
            var newRoutePoints = connector.points
                .Select( p => new RoutePoint(p.point) )
                .Reverse()
                .ToArray();

            var direction = (RoutePoint.Direction)connector.direction;
            // After the reverse, Last() is the connector's first point, and it receives the turn
            // direction, cast by numeric value. An empty connector makes Last() throw.
            newRoutePoints.Last().direction = direction;

            points.AddRange(newRoutePoints);
        }

        public void Reverse()
        {
            points.Reverse();
        }

        public int Count { get { return points.Count(); } }
        public bool HasPoints { get { return Count > 0; } }

        public RoutePoint this[int i] => points[i];

        public void BeReadyForANewRoute()
        {
            Clear();
        }

        public void Clear()
        {
            points.Clear();
        }

        public Quaternion InitialRotation()
        {
            if (Count < 2)
                return Quaternion.identity;

            var first = this[0];
            // Points marked Left, Right or Straight are skipped, so the heading aims at the first
            // later point whose direction is None.
            var second = this.Skip(1).FirstOrDefault(point => point.direction == RoutePoint.Direction.None);

            if (second == null)
                return Quaternion.identity;

            return Quaternion.LookRotation(second.position - first.position);
        }

        #region IEnumerable Members

        public IEnumerator<RoutePoint> GetEnumerator()
        {
            return points.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region IXmlSerializable Members
        public void ReadXml(XmlReader reader)
        {
            // Consumes the wrapper element's start tag, then expects info before points, matching
            // the order WriteXml uses.
            reader.ReadStartElement();

            var infoRootAttribute = new XmlRootAttribute("info");
            var infoSerializer = new XmlSerializer(typeof(RouteInfo), infoRootAttribute);
            info = (RouteInfo)infoSerializer.Deserialize(reader);

            var pointsRootAttribute = new XmlRootAttribute("points");
            var pointsSerializer = new XmlSerializer(typeof(List<RoutePoint>), pointsRootAttribute);
            points = (List<RoutePoint>)pointsSerializer.Deserialize(reader);

            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // No wrapper element is written here, because the caller's serializer writes it around
            // these two elements.
            var infoRootAttribute = new XmlRootAttribute("info");
            var infoSerializer = new XmlSerializer(typeof(RouteInfo), infoRootAttribute);
            infoSerializer.Serialize(writer, info);

            var pointsRootAttribute = new XmlRootAttribute("points");
            var pointsSerializer = new XmlSerializer(typeof(List<RoutePoint>), pointsRootAttribute);
            pointsSerializer.Serialize(writer, points);
        }

        public XmlSchema GetSchema()
        {
            return null;
        }
        #endregion
    }

}
