/*
 * Reports how often one infraction has occurred, listening to the infraction service instead of
 * the data bus. The bus passed to SubscribeBus is ignored and the key stays null.
 */
using TellaDor;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using System;
using UnityEngine;

public class StatistInfractionCounter : Statist
{
	IInfractionService infractionService;
	InfractionId id;
	protected int counter;

	public StatistInfractionCounter(string header, InfractionId id,IInfractionService infractionService) : base(header)
	{
		this.infractionService = infractionService;
		this.id = id;
		this._key = null;
	}

	public override void SubscribeBus(IDataBusService busService)
	{
		infractionService.SubscribeAnyInfraction(Callback);
	}

	public override void OnDisable()
	{
		infractionService.UnSubscribeAnyInfraction(Callback);
	}
	protected override void OnChangedValue(DataBusObject obj)
	{
	}

	protected virtual void Callback(InfractionEventData data)
    {
        // Takes the service's running count instead of incrementing, so the latest matching
        // event's Count wins.
        if (data.Id.Equals(id))
            counter = data.Count;
    }

	public override object GetResponse()
	{
		return counter;
	}
}
