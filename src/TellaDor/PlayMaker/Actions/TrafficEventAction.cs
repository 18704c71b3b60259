/*
 * Each press maps the chosen Kind to exactly one traffic-service call. Distance is turned into a
 * difficulty bucket for the spawns that take a difficulty, and passed as raw metres to those that
 * take a distance. Restore clears crossing entities, and Train and TrafficJam ignore the distance
 * entirely.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// The instructor's traffic event: a crossing entity, the accident, the damaged vehicle or the
    /// overtaking car ahead, the emergency vehicle behind, the train, or a traffic jam, at the
    /// obstacle distance chosen (100 m easy, 50 m medium, 30 m hard); the restore clears them.
    /// </summary>
    [ActionCategory("Traffic")]
    public class TrafficEventAction : PIEventAction
    {
        public enum Kind
        {
            Restore,
            Accident,
            DamagedVehicle,
            EmergencyVehicle,
            Pedestrian,
            Pig,
            Dog,
            Bike,
            Cow,
            Horse,
            Train,
            Overtaking,
            TrafficJam
        }

        public Kind Event;
        /// <summary>
        /// FsmFloat lets the distance come from a PlayMaker variable; only its Value is read.
        /// </summary>
        public FsmFloat Distance;

        [Inject] private ITrafficService _trafficService;

        protected override void OnPressed(InputEventData eventData)
        {
            // The distance is left out of the log for Restore, since that case uses none.
            Debug.Log("[PI] traffic event " + Event + (Event == Kind.Restore ? string.Empty : " at " + Distance.Value + " m"));
            // The thresholds are inclusive lower bounds: 120 m or 100 m gives Easy, 75 m or 50 m
            // gives Medium, and 49.9 m, 30 m, 0 or any negative value gives Hard.
            TDifficulty difficulty = Distance.Value >= 100f ? TDifficulty.Easy : Distance.Value >= 50f ? TDifficulty.Medium : TDifficulty.Hard;
            switch (Event)
            {
                case Kind.Restore:
                    // Restore is the only kind that removes anything; it calls the clearing method
                    // and never uses the difficulty.
                    _trafficService.ClearCrossingEntities();
                    break;
                case Kind.Accident:
                    _trafficService.SpawnAccidentByDifficulty(difficulty);
                    break;
                case Kind.DamagedVehicle:
                    _trafficService.SpawnBrokenCarByDifficulty(difficulty);
                    break;
                case Kind.EmergencyVehicle:
                    // Emergency and overtaking vehicles receive the exact metres rather than the
                    // bucket, so 75 m is passed as 75 and not as Medium.
                    _trafficService.SpawnVehicleByDistance(TVehicleType.emergency, Distance.Value);
                    break;
                case Kind.Pedestrian:
                    // The six crossing kinds share one call and differ only in the
                    // TCrossingEntityType passed; Bike maps to bicycle.
                    _trafficService.SpawnCrossingEntityByDifficulty(TCrossingEntityType.pedestrian, difficulty);
                    break;
                case Kind.Pig:
                    _trafficService.SpawnCrossingEntityByDifficulty(TCrossingEntityType.pig, difficulty);
                    break;
                case Kind.Dog:
                    _trafficService.SpawnCrossingEntityByDifficulty(TCrossingEntityType.dog, difficulty);
                    break;
                case Kind.Bike:
                    _trafficService.SpawnCrossingEntityByDifficulty(TCrossingEntityType.bicycle, difficulty);
                    break;
                case Kind.Cow:
                    _trafficService.SpawnCrossingEntityByDifficulty(TCrossingEntityType.cow, difficulty);
                    break;
                case Kind.Horse:
                    _trafficService.SpawnCrossingEntityByDifficulty(TCrossingEntityType.horse, difficulty);
                    break;
                case Kind.Train:
                    _trafficService.SpawnTrainInLevelCrossing();
                    break;
                case Kind.Overtaking:
                    _trafficService.SpawnVehicleForOvertaking(Distance.Value);
                    break;
                case Kind.TrafficJam:
                    _trafficService.CreateTrafficJam();
                    break;
            }
        }
    }
}
