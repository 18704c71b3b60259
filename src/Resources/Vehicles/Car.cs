using System.Collections.Generic;
using TellaDor.HUD;
using TellaDor.Services.Infraction;
using TellaDor.Services.Statistics;
using UnityEngine;
using VehicleDynamics;

/// <summary>
/// The car: its dynamics, the time in each gear and the infractions it is checked for.
/// </summary>
[ResourceAsset("Vehicles/Car")]
public class Car : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = new GameObject("Car");
        gameObject.AddComponent<Vehicle>();
        var vehicle = gameObject.AddComponent<VehicleInstance>();
        vehicle.statisticsFilter = ProductStatisticsFilter.Create(StatisticId.GearNumberOfChanges, StatisticId.WrongGearShifts,
            StatisticId.GearBack1Time, StatisticId.Gear0Time, StatisticId.Gear1Time, StatisticId.Gear2Time, StatisticId.Gear3Time,
            StatisticId.Gear4Time, StatisticId.Gear5Time);
        vehicle.infractionFilter = ScriptableObject.CreateInstance<InfractionFilter>();
        vehicle.infractionFilter.ApplicableInfractions = new List<InfractionId>
        {
            InfractionId.WrongGearShift, InfractionId.AggressiveDriving, InfractionId.DirectionChangeOnSlope
        };
        vehicle.hudData = ScriptableObject.CreateInstance<HUDVehicleData>();
        return gameObject;
    }
}
