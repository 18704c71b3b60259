/*
 * Lets scripts control traffic in the scene: intensity, crossing entities, accidents, broken cars,
 * ambulances, traffic jams and traffic routes. Each method pops its string or number arguments on
 * the script thread. Strings are uppercased before EnumUtils parses them into enums, and the
 * actual service call is queued through MainThread. Two lookup tables built in the constructor
 * translate named intensities and difficulties into the numbers the traffic service takes.
 */
using System;
using Zenject;
using MojoSharp.Context;
using TellaDor.Services;
using System.Collections.Generic;
using UnityEngine;
using TellaDor.Services.TrainingManager;

namespace MojoSharp.Machine
{
    public class Traffic : Class
    {
        /// <summary>
        /// Named levels accepted by ChangeIntensity; each maps to a fraction in intensitiesToValue.
        /// </summary>
        private enum TrafficIntensity
        {
            NONE,
            LOW,
            MODERATE,
            HIGH
        }

        [Inject] private ITrafficService traffic;
        [Inject] private ITrainingManagerSceneService tm;
        /// <summary>
        /// Intensity on a 0 to 1 scale, the same scale that ChangeIntensityPct produces.
        /// </summary>
        private Dictionary<TrafficIntensity, float> intensitiesToValue;
        /// <summary>
        /// Spawn distance per difficulty for Ambulance; harder means closer: Hard 30, Medium 50,
        /// Easy 100.
        /// </summary>
        private Dictionary<TDifficulty, float> distancesToDifficulty;


        public Traffic(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm,
            stack, context, mainThread)
        {
            InitDictionary();
        }

        private void InitDictionary()
        {
            // LOW and MODERATE sit at roughly one third and two thirds of full intensity.
            intensitiesToValue = new Dictionary<TrafficIntensity, float>();
            intensitiesToValue[TrafficIntensity.NONE] = 0;
            intensitiesToValue[TrafficIntensity.LOW] = 0.33f;
            intensitiesToValue[TrafficIntensity.MODERATE] = 0.66f;
            intensitiesToValue[TrafficIntensity.HIGH] = 1;

            distancesToDifficulty = new Dictionary<TDifficulty, float>();
            distancesToDifficulty.Add(TDifficulty.Hard, 30);
            distancesToDifficulty.Add(TDifficulty.Medium, 50);
            distancesToDifficulty.Add(TDifficulty.Easy, 100);
        }

        [ClassMethod("void", "string selectedIntensity",
            "Sets the traffic intensity. Values: NONE - LOW - MODERATE - HIGH")]
        public void ChangeIntensity()
        {
            // Uppercasing makes the name case-insensitive; for example, "low" becomes LOW and sets
            // 0.33.
            string selectedIntensity = Stack.PopString().ToUpperInvariant();
            var intensity = EnumUtils.ParseValue<TrafficIntensity>(selectedIntensity);
            MainThread.Execute(() =>
            {
                traffic.TrafficIntensity = intensitiesToValue[intensity];
            });
        }

        [ClassMethod("void", "float intensity",
            "Sets the traffic intensity to the given value")]
        public void ChangeIntensityPct()
        {
            // Scripts pass a percentage; for example, 66 becomes 0.66, the same value as MODERATE.
            float intensity = Stack.PopNumber() / 100;
            MainThread.Execute(() => traffic.TrafficIntensity = intensity);
        }
        
        [ClassMethod("void", "string selectedEntity, string selectedDifficulty",
            "Makes an entity cross in front of the user vehicle. " +
            "Values for Entity: PEDESTRIAN - ANIMAL - BICYCLE - TORNADO - DOG - HORSE - COW - PIG." +
            "Values for Difficulty: EASY - MEDIUM - HARD")]
        public void Cross()
        {
            // Difficulty is the second parameter, so it is popped before the entity.
            string selectedDifficulty = Stack.PopString().ToUpperInvariant();
            var difficulty = EnumUtils.ParseValue<TDifficulty>(selectedDifficulty);

            string selectedEntity = Stack.PopString().ToUpperInvariant();
            var type = EnumUtils.ParseValue<TCrossingEntityType>(selectedEntity);

            MainThread.Execute(() => traffic.SpawnCrossingEntityByDifficulty(type, difficulty));
        }

        [ClassMethod("void", "string selectedDifficulty",
            "Spawns an accident in front of the user vehicle. Values: EASY - MEDIUM - HARD")]
        public void Accident()
        {
            string selectedDifficulty = Stack.PopString().ToUpperInvariant();
            var difficulty = EnumUtils.ParseValue<TDifficulty>(selectedDifficulty);
            // Accident and BrokenCar pass the parsed difficulty through unchanged; only Ambulance
            // translates it into a distance.
            MainThread.Execute(() => traffic.SpawnAccidentByDifficulty(difficulty));
        }
        
        [ClassMethod("void", "string selectedDifficulty",
            "Spawns a broken car in front of the user vehicle. Values: EASY - MEDIUM - HARD")]
        public void BrokenCar()
        {
            string selectedDifficulty = Stack.PopString().ToUpperInvariant();
            var difficulty = EnumUtils.ParseValue<TDifficulty>(selectedDifficulty);
            MainThread.Execute(() => traffic.SpawnBrokenCarByDifficulty(difficulty));
        }

        [ClassMethod("void", "string selectedDifficulty",
            "Spawns an ambulance behind the user vehicle, " + 
            "Values: EASY - MEDIUM - HARD")]
        public void Ambulance()
        {
            string selectedDifficulty = Stack.PopString().ToUpperInvariant();
            var difficulty = EnumUtils.ParseValue<TDifficulty>(selectedDifficulty);
            MainThread.Execute(() =>
            {
                // For example, "medium" maps to Medium and spawns the emergency vehicle at
                // distance 50.
                traffic.SpawnVehicleByDistance(TVehicleType.emergency,
                    distancesToDifficulty[difficulty]);
            });
        }

        [ClassMethod("void", "", "Clears all spawned traffic entities.")]
        public void ClearTrafficEntities()
        {
            MainThread.Execute(() => traffic.ClearCrossingEntities());
        }
        
        [ClassMethod("HideMethod", "string routeName", "Starts traffic route")]
        public void StartTrafficRoute()
        {
            string route = Stack.PopString();
            // The RouteTMStep is fetched from the scene service when the main thread runs the
            // action, not when the script makes the call.
            MainThread.Execute(() => tm.GetStep<RouteTMStep>().PlayTrafficRoute(route));
        }

        [ClassMethod("HideMethod", "string routeName", "Stops traffic route")]
        public void StopTrafficRoute()
        {
            string route = Stack.PopString();
            MainThread.Execute(() => tm.GetStep<RouteTMStep>().StopTrafficRoute(route));
        }

        [ClassMethod("void", "", "Spawns a traffic jam in front of User Vehicle")]
        public void TrafficJam()
        {
            // Like the other spawns, this takes no position argument; placement is left to the
            // traffic service.
            MainThread.Execute(() => traffic.CreateTrafficJam());
        }
    }
}
