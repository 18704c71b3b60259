/*
 * Turns a route into spoken and on-screen driving instructions. The constructor and every
 * completed vehicle spawn run Reset, which announces the Straight message and finds the first
 * route point that has a turn direction. Each Update measures the vehicle's distance to that
 * point. Within 30 units it announces the point's direction and moves on to the next turn, or to
 * the route's last point when no turn is left. Finish must be called to drop the spawn
 * subscription.
 */
using RouteCreator;
using TellaDor.Services.Locutions;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.TrainingManager
{
    public class InstructionsManager
    {
        private readonly Route route;
        private readonly IVehicleService vehicleService;
        private readonly IVehicleTransform vehicleTransform;
        private IGlobalLocutionService locutionService;
        private IGUIService guiService;
        private ILocalizationService localizationService;

        /// <summary>
        /// Distance, in world units, from the vehicle to a point's position below which the point
        /// counts as reached; the check is a strict less-than.
        /// </summary>
        private const float INTERSECTION_DISTANCE = 30f;

        /// <summary>
        /// Index in the route of the point to announce next. It is -1 only inside Reset before the
        /// search runs, and it equals route.Count once nothing is left, which stops Update.
        /// </summary>
        private int nextIntersectionIndex;
        /// <summary>
        /// Maps each direction to a localization key; None and Straight share the same key, so
        /// reaching a point without a turn repeats the Straight message. Speak throws
        /// KeyNotFoundException for any direction missing here.
        /// </summary>
        private Dictionary<RoutePoint.Direction, string> locutionId;

        public InstructionsManager(Route route, IVehicleService vehicleService, IVehicleTransform vehicleTransform,
            IGlobalLocutionService locutionService, IGUIService guiService, ILocalizationService localizationService)
        {
            this.route = route;
            this.vehicleService = vehicleService;
            this.vehicleTransform = vehicleTransform;
            this.locutionService = locutionService;
            this.guiService = guiService;
            this.localizationService = localizationService;

            // Every respawn restarts the instructions from the start of the route; Finish removes
            // this handler.
            vehicleService.OnCompletedSpawn += SpawnHandler;

            locutionId = new Dictionary<RoutePoint.Direction, string>
            {
                [RoutePoint.Direction.None] = "locution_1611",
                [RoutePoint.Direction.Right] = "locution_1610",
                [RoutePoint.Direction.Left] = "locution_1609",
                [RoutePoint.Direction.Straight] = "locution_1611"
            };

            Reset();
        }

        private void SpawnHandler()
        {
            Reset();
        }

        private void Reset()
        {
            // Starting at -1 makes the search below begin at point 0.
            nextIntersectionIndex = -1;
            Speak(RoutePoint.Direction.Straight);
            SerchNextIntersection();
        }

        public void Update()
        {
            // The Transform check skips frames before a vehicle exists; the index bound stops all
            // checks after the final point has been announced, and also covers an empty route,
            // where the search sets the index to 0 = Count.
            if (vehicleTransform.Transform != null && nextIntersectionIndex < route.Count)
            {
                // When no turn is left, the index moves to the last point, and that point's
                // message is spoken once when the vehicle comes within range.
                RoutePoint point = route[nextIntersectionIndex];

                if (Vector3.Distance(vehicleTransform.Position, point.position) < INTERSECTION_DISTANCE)
                {
                    Speak(point.direction);
                    SerchNextIntersection();
                }
            }
        }

        private void SerchNextIntersection()
        {
            for (int i = nextIntersectionIndex + 1; i < route.Count; ++i)
            {
                if (route[i].direction != RoutePoint.Direction.None)
                {
                    nextIntersectionIndex = i;
                    return;
                }
            }

            // If not found, last route point; once that has been announced, nothing is left
            nextIntersectionIndex = nextIntersectionIndex < route.Count - 1 ? route.Count - 1 : route.Count;
        }

        private void Speak(RoutePoint.Direction direction)
        {
            PlayAndShowMessage(locutionId[direction]);
        }

        private void PlayAndShowMessage(string id)
        {
            string locution = localizationService.Get(id);
            // Hiding first replaces whatever message is on screen, so the text always matches the
            // locution being spoken.
            guiService.HideMessage();
            guiService.ShowMessage(locution);
            locutionService.Speak(locution);
        }

        /// <summary>
        /// Must be called when this manager is no longer used; until then, each spawn of the
        /// vehicle service runs Reset.
        /// </summary>
        public void Finish()
        {
            vehicleService.OnCompletedSpawn -= SpawnHandler;
        }
    }
}
