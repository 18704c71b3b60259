using System.Collections.Generic;
using TellaDor.Services.Statistics;
using UnityEngine;

/// <summary>
/// The product's statistics: gear shifts, clutches and the time on each pedal.
/// </summary>
[ResourceAsset("Statistics/ProductStatisticsFilter")]
public class ProductStatisticsFilter : IResourceBuilder
{
    public Object Build()
    {
        return Create(StatisticId.GearNumberOfChanges, StatisticId.Clutches, StatisticId.GasTime, StatisticId.ClutchTime, StatisticId.BrakeTime);
    }

    public static StatisticsFilter Create(params StatisticId[] ids)
    {
        var filter = ScriptableObject.CreateInstance<StatisticsFilter>();
        filter.IdsToAdd = new List<StatisticId>(ids);
        return filter;
    }
}
