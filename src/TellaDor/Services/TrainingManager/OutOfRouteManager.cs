/*
 * Sends the vehicle back to the exercise's first spawn point when it strays from the route. Each
 * Update finds the route point nearest the vehicle and feeds a FilteredSignalEdge with whether
 * that point is more than 10 units away. When the filter reports HighPulse, a coroutine shows a
 * localized message, waits 3 seconds, asks the spawner to respawn the vehicle, and resets the
 * filter.
 */
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.TrainingManager
{
    public class OutOfRouteManager
    {
        /// <summary>
        /// Distance in world units from the nearest route point above which the vehicle is out of
        /// route.
        /// </summary>
        private const float MAX_DISTANCE = 10;
        /// <summary>
        /// Seconds passed to the filter as its first argument and also the wait before respawning.
        /// </summary>
        private const float MAX_TIME = 3;

        private readonly RouteCreator.NNRoute nnRoute;
        private readonly FilteredSignalEdge signalFilter;
        private readonly global::TrainingManager.TMSpawnPoint spawnPoint;
        private readonly IVehicleSpawnerService vehicleSpawner;
        private readonly IVehicleTransform vehicleTransform;
        private readonly IGUIService guiService;
        private readonly ILocalizationService localizationService;
        private readonly ICoroutineService coroutineService;

        private const string RESPAWN_TEST = "locution_1653";

        public OutOfRouteManager(
            RouteCreator.Route route,
            IVehicleTransform vehicleTransform,
            IVehicleSpawnerService vehicleSpawner, 
            global::TrainingManager.TmExercise exercise,
            IGUIService guiService,
            ILocalizationService localizationService,
            ICoroutineService coroutineService)
        {
            nnRoute = new RouteCreator.NNRoute(route);
            this.vehicleTransform = vehicleTransform;
            this.vehicleSpawner = vehicleSpawner;
            // Only the first spawn point of the exercise is used; the constructor needs at least
            // one.
            spawnPoint = exercise.SpawnPoints[0];
            signalFilter = new FilteredSignalEdge(MAX_TIME, 0.1f);
            this.coroutineService = coroutineService;
            this.guiService = guiService;
            this.localizationService = localizationService;
        }

        public void Update()
        {
            if (vehicleTransform.Transform != null)
            {
                nnRoute.FindNearest(vehicleTransform.Position);
                var distance = nnRoute.Distance;
                // Given once per frame while a vehicle exists; distance equal to 10 still counts
                // as on route.
                signalFilter.Update(distance > MAX_DISTANCE);
                if(signalFilter.HighPulse)
                {
                    // A new coroutine starts on each frame HighPulse is true; the filter is reset
                    // only after the 3-second wait.
                    coroutineService.StartCoroutine(this, OutOfRouteRespawn());
                }
            }
        }

        private IEnumerator<float> OutOfRouteRespawn()
        {
            PlayAndShowMessage();

            yield return CoroutineUtils.WaitForSeconds(MAX_TIME);

            // The spawn point's Angle is used as Euler angles in degrees.
            vehicleSpawner.RequestSpawnAt(spawnPoint.Position, Quaternion.Euler(spawnPoint.Angle));
            // Clears the filter after the respawn, so the out-of-route state from before the
            // respawn does not carry over.
            signalFilter.Reset();
        }

        private void PlayAndShowMessage()
        {
            // Unlike the instruction messages, this one is shown but not spoken.
            string message = localizationService.Get(RESPAWN_TEST);
            guiService.HideMessage();
            guiService.ShowMessage(message);
        }
    }
}
