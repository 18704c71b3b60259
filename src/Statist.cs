/*
 * Holds what every statistic shares: a header used as the XML tag and results key, an optional bus
 * key and locution, and the bus link. Subclasses accumulate values in OnChangedValue, settle them
 * in OnFinalValue and expose them through GetResponse, which BuildXmlNode turns into one element.
 */
using TellaDor;
using TellaDor.Services;
using TellaDor.Services.Statistics;
using System;
using System.Globalization;
using UnityEngine;

public abstract class Statist
{
    protected IDataBusService busService;
	protected string _header;
    protected DataBusKey _key;
	protected string _locution;
	protected bool _inResultsScreen;
	public string Header
	{
		get { return _header; }
	}
	public string Locution
	{
		get { return _locution; }
	}
	public bool InResultsScreen
	{
		get { return _inResultsScreen; }
	}
	public Statist(string header)
	{
		_header = header;
	}
	public Statist(string header,DataBusKey key)
	{
		_header = header;
		_key = key;
	}

	public Statist(string header, DataBusKey key,string locution)
	{
		_header = header;
		_key = key;
		_locution = locution;
	}

	public Statist(string header, DataBusKey key, string locution,bool inResultsScreen)
	{
		_header = header;
		_key = key;
		_locution = locution;
		_inResultsScreen = inResultsScreen;
	}

	public virtual void OnFinalValue()
	{
	}

	public virtual void SubscribeBus(IDataBusService busService)
	{
		this.busService = busService;
		// A null service is stored but not subscribed, so no change callbacks arrive.
		if (ObjectUtil.IsNotNull(busService))
			busService.SubscribeOnChangeValue(_key, OnChangedValue);
	}

	public virtual void OnDisable()
	{
		busService.UnsubscribeOnChangeValue(_key, OnChangedValue);
	}

	protected abstract void OnChangedValue(DataBusObject obj);
	
	public abstract object GetResponse();

	public virtual string BuildXmlNode()
	{
		// Invariant culture keeps the decimal point a dot, e.g. a float 3.5 gives
		// <Header>3.5</Header>.
		var response = Convert.ToString(GetResponse(), CultureInfo.InvariantCulture);
		var xmlDefault = string.Format("<{0}>{1}</{0}>", _header ,response);
		return xmlDefault;
	}
}
