/*
 * Moves a traffic vehicle along a Route. Play turns the route's lane ids into lane and connector
 * selections for TSNavigation, sets the speed cap, and adds route gizmos. Update raises
 * onRouteCompleted while navigation sits on the route's final point, and FixedUpdate caps
 * rigidbody speed. Play must run before either, since they use the navigation, lastPoint and rb it
 * sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DynamicTraffic;
using RouteCreator;
using Traffic;
using UnityEngine;

namespace Traffic
{
    public class TrafficRouteFollower : MonoBehaviour
    {
        public string routeName;
        TSLaneInfo[] lanes;
        /// <summary>
        /// The route's final point; reaching its lane and waypoint counts as completion.
        /// </summary>
        RoutePoint lastPoint;
        float maxSpeed;
        Rigidbody rb;
        TSNavigation navigation;
        private JALTALORTrafficAI tAi;

        public event Action<TrafficRouteFollower> onRouteCompleted;

        public List<TSNavigation.TSNextLaneSelection> path;

        public void Play(Route route, TSLaneInfo[] lanes)
        {
            routeName = route.info.name;
            this.lanes = lanes;
            lastPoint = route[route.Count - 1];
            // Dividing by 3.6 turns km/h into m/s: a route speed of 72 gives a cap of 20.
            maxSpeed = route.info.speed / 3.6f;
            rb = GetComponent<Rigidbody>();

            path = Parse(route);
            tAi = GetComponent<JALTALORTrafficAI>();
            tAi.InitializeMe();
            navigation = GetComponent<TSNavigation>();
            navigation.UnreserveAll( true, false );
            navigation.AddNextTrackToPath( path );

            // Each Play adds another RouteGizmos, while OnDisable removes only the first one
            // found.
            var l = gameObject.AddComponent<RouteGizmos>();
            l.SetRoute(route);
            l.drawEdges = true;
            l.drawNodes = true;

            // Uses the first TrafficParticleEmmiter on this object or its children, and
            // initializes it only if one exists.
            HackForParticleEmitter();
        }

        private void HackForParticleEmitter()
        {
            var particleEmitter = GetComponentInChildren<TrafficParticleEmmiter>();
            if (particleEmitter != null)
            {
                particleEmitter.InitializeInScene();
            }
        }

        public void Stop()
        {
            // Pauses only the AI; Update still checks for completion.
            tAi.Pause();
        }

        void Update()
        {
            CheckDistanceToLastPoint();
        }

        void CheckDistanceToLastPoint()
        {
            // The check repeats every frame, so onRouteCompleted fires again on each frame the
            // vehicle stays on that waypoint.
            if (navigation.currentLane == lastPoint.laneId &&
                navigation.currentWaypoint == lastPoint.pointId)
            {
                if (onRouteCompleted != null)
                    onRouteCompleted(this);
            }
        }

        void FixedUpdate()
        {
            // Keeps the direction and cuts only the length to maxSpeed.
            rb.velocity = Vector3.ClampMagnitude(rb.velocity, maxSpeed);
        }

        List<TSNavigation.TSNextLaneSelection> Parse(Route route)
        {
            var nextLaneAssignements = new List<TSNavigation.TSNextLaneSelection>();

            // Lane ids in route order with -1 entries removed; the result drives which lanes and
            // connectors are queued.
            var lanesPath = route.Select(point => point.laneId).ToArray()
                .DistinctAdjacent().Where(id => id != -1).ToArray();

            for (var index = 0; index < lanesPath.Length; index++)
            {
                var laneId = lanesPath[index];
                // The lane id is used as an index, so the lanes array must be ordered by lane id.
                var lane = lanes[laneId];

                var next = new TSNavigation.TSNextLaneSelection(laneId);

                nextLaneAssignements.Add(next);

                // Between consecutive lanes a connector selection is added. Lanes [3,5,7] give:
                // lane 3, the connector from 3 to 5, lane 5, the connector from 5 to 7, and lane
                // 7.
                if (index != lanesPath.Length - 1)
                {
                    var nextLane = lanesPath[index + 1];
                    //Um jeden Lane Connector checken

                    for (int i = 0; i < lane.connectors.Length; i++)
                    {
                        // The first connector leading to the next lane is used; if none does, no
                        // connection entry is added.
                        if (lane.connectors[i].nextLane == nextLane)
                        {
                            var connection = new TSNavigation.TSNextLaneSelection(laneId, i, true);
                            nextLaneAssignements.Add(connection);
                            break;
                        }
                    }
                }
            }

            return nextLaneAssignements;
        }

        void OnDisable()
        {
            var gizmos = GetComponent<RouteGizmos>();
            if (gizmos != null)
                Destroy(gizmos);
        }
    }
}
