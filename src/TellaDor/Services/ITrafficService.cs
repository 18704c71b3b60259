/*
 * Scene service for road traffic. It exposes the traffic managers, spawner and vehicle factory,
 * and it holds a settable intensity with a change event. It spawns or releases traffic vehicles,
 * and it spawns crossing entities, accidents, broken cars, trains and overtaking vehicles by
 * difficulty or distance, or creates a jam.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VehicleFactory;

namespace TellaDor.Services
{
    public interface ITrafficService : ISceneService
    {
        float TrafficIntensity { get; set; }

        TSMainManager TsMainManager { get; }

        JALTALORTrafficSpawner TrafficSpawner { get; }

        ITrafficVehicleFactoryService FactoryService { get; }

        event Action<float> OnTrafficIntensityChanged;

        void SpawnTrafficEntity(TSTrafficAI vehicleAi, int laneindex);

        /// <summary>
        /// Iterator form of spawning. The caller steps through it, and the spawned AI is delivered
        /// through output rather than returned.
        /// </summary>
        IEnumerator<float> SpawnTrafficEntity(TrafficVehicleInfo.Id id, Vector3 pos, Quaternion rot, int laneindex,
            int pointIndex, CoroutineResult<TSTrafficAI> output);

        void ReleaseTrafficEntity(TSTrafficAI entity);

        void SpawnCrossingEntityByDifficulty(TCrossingEntityType cType = TCrossingEntityType.pedestrian,
            TDifficulty diff = TDifficulty.Easy);

        void SpawnAccidentByDifficulty(TDifficulty diff);

        void SpawnBrokenCarByDifficulty(TDifficulty diff);

        void SpawnVehicleByDistance(TVehicleType vType = TVehicleType.car, float distance = 10f);

        void SpawnTrainInLevelCrossing();

        void SpawnVehicleForOvertaking(float distance = 10f);

        void ClearCrossingEntities();

        void CreateTrafficJam();
    }
}
