/*
 * Counts rising edges of a float bus value, adding one each time it goes from zero or below to
 * above zero; the final zero only resets the edge state.
 */
using TellaDor;
using TellaDor.Services;
using UnityEngine;

public class StatistActiveCounter : StatistCounter
{
	protected bool Value;
	protected bool OldValue;

	public StatistActiveCounter(string header, DataBusKey key) : base(header, key)
	{
	}
	protected override void OnChangedValue(DataBusObject obj)
	{
		Value = (float)obj.Value > 0 ? true : false;
		if (OldValue != Value && Value == true)
			counter++;
		OldValue = Value;
	}

	public override void OnFinalValue()
	{
		OnChangedValue(new DataBusObject(_key,0f));
	}
}
