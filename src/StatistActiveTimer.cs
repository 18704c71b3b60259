/*
 * Sums the seconds a bus value spends active, meaning a float above zero or a bool true. A rise
 * records Time.time and a fall adds the elapsed span; OnFinalValue feeds zero to close a span
 * still open.
 */
using TellaDor;
using TellaDor.Services;
using UnityEngine;

public class StatistActiveTimer : Statist
{
	protected bool Value;
	protected bool OldValue;
	protected float time;
	protected float InitTime;

	public StatistActiveTimer(string header, DataBusKey key) : base(header, key)
	{
	}
	protected override void OnChangedValue(DataBusObject obj)
	{
		if (obj.Value is float)
		{
			Value = (float)obj.Value > 0;
		}

		if (obj.Value is bool)
		{
			Value = (bool) obj.Value;
		}
		

		if (OldValue != Value && Value == true)
			InitTime = Time.time;
		else if (OldValue != Value && Value == false)
			time += Time.time - InitTime;

		OldValue = Value;
	}

	public override void OnFinalValue()
	{
		OnChangedValue(new DataBusObject(_key, 0f));
	}

	public override object GetResponse()
	{
		return time;
	}
}
