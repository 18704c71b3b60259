/*
 * Counts every change event on its bus key and keeps the last value seen. Events for the
 * gear-change statistic key with int value zero are skipped, so values 0, 1, 0, 2 count two.
 */
using TellaDor;
using TellaDor.Services;
using TellaDor.Services.Statistics;
using System;
using UnityEngine;

public class StatistCounter : Statist
{
	protected int counter;
	protected object lastValue = 0;

    public StatistCounter(string header, DataBusKey key) : base(header, key)
	{
	}
	protected override void OnChangedValue(DataBusObject obj)
	{
        lastValue = obj.Value;
        if (obj.Id.key.Equals(StatisticId.GearNumberOfChanges.DataBusId.key))
        {
            var val = (int)obj.Value;
            if (val == 0)
                return;
        }
          
		counter++;
	}

	public override object GetResponse()
	{
		return counter;
	}
}
