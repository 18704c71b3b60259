using TellaDor;
using TellaDor.Services;
using UnityEngine;

/// <summary>
/// Records the bus value once, at exercise end; it does not subscribe to changes.
/// </summary>
public class EndExerciseStatist : Statist
{
	private  object finalStatistic;

	public EndExerciseStatist(string header,DataBusKey key, string locution) : base(header,key,locution)
	{
	}

	public override void SubscribeBus(IDataBusService busService)
	{
		this.busService = busService;
	}

	public override void OnDisable()
	{
	}
	
	public override void OnFinalValue ()
	{
		// With no ready bus the response stays null. With no entry for the key the response
		// also stays null.
		if (ObjectUtil.IsNotNull(busService) && busService.IsServiceReady)
		{
			DataBusObject obj;
			busService.TryRead(_key.key, out obj);
			if (obj != null)
				finalStatistic = obj.Value;
		}
	}

	protected override void OnChangedValue(DataBusObject obj)
	{
	}

	public override object GetResponse()
	{
		return finalStatistic;
	}
}
