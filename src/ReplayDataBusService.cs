/*
 * Implements the data bus interface while holding nothing: it always reports ready,
 * InitializeInScene only raises OnServiceReady, writes are discarded, subscriptions are ignored so
 * no callback ever runs, and every read gives null or default with TryRead returning false.
 */
using System;
using TellaDor;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.Events;
using Object = System.Object;


public class ReplayDataBusService : IDataBusService
{
    /// <summary>
    /// Never assigned here, so it stays null.
    /// </summary>
    public string ServiceName { get; private set; }
    public bool IsServiceReady { get { return true; } }
    public event ServiceReady OnServiceReady;
    public event ServiceInitializationFailed OnServiceFailed;

    public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        OnServiceReady?.Invoke(this);
    }

    public void FinalizeInScene()
    {
     
    }
    
    public void OnExerciseEndInScene()
    {
     
    }

    public DataBusObject Read(DataBusKey id)
    {
        return null;
    }

    /// <summary>
    /// Gives default(T) for every key, e.g. 0 for int.
    /// </summary>
    public T Read<T>(DataBusKey id)
    {
        return default (T);
    }

    public bool TryRead(DataBusKey id, out DataBusObject data)
    {
        data = null;
        return false;
    }
    
    public bool TryRead<T>(DataBusKey id, out T data)
    {
        data = default (T);
        return false;
    }

    public void SubscribeOnWriteValue(DataBusKey id, Action<DataBusObject> callback)
    {

    }

    public void UnsubscribeOnWriteValue(DataBusKey id, Action<DataBusObject> callback)
    {

    }
    
    public void SubscribeOnChangeValue(DataBusKey id, Action<DataBusObject> callback)
    {

    }

    public void UnsubscribeOnChangeValue(DataBusKey id, Action<DataBusObject> callback)
    {

    }

    /// <summary>
    /// Data is dropped, so later reads still find nothing.
    /// </summary>
    public void Write(DataBusKey id, object data)
    {

    }

    public bool TryRead(string key, out DataBusObject data)
    {
        data = null;
        return false;
    }
}
