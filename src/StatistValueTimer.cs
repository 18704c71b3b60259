/*
 * Sums the seconds a bus value equals a target, compared with object Equals, so boxed types must
 * match and an int 3 never equals a float 3. OnFinalValue feeds an int -99 to close an open span
 * unless that is the target.
 */
using TellaDor;
using TellaDor.Services;
using System;
using UnityEngine;

public class StatistValueTimer : Statist
{
	protected object value;
	protected bool Value;
	protected bool OldValue;
    protected float time;
    protected float InitTime;

	public StatistValueTimer(string header, DataBusKey key, object value) : base(header, key)
	{
		this.value = value;
	}
	protected override void OnChangedValue(DataBusObject obj)
	{
		Value =  obj.Value.Equals(value) ? true : false;

		if (OldValue != Value && Value == true)
			InitTime = Time.time;
		else if (OldValue != Value && Value == false)
			time += Time.time - InitTime;
		OldValue = Value;
	}

	public override void OnFinalValue()
	{
		OnChangedValue(new DataBusObject(_key,-99));
	}

	public override object GetResponse()
	{
		return time;
	}
}
