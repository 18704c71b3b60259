/*
 * Keeps the latest value for each DataBusKey and notifies subscribers per key. Write updates the
 * stored object in place and runs on-change callbacks when the key is new or the value differs by
 * object.Equals, then on-write callbacks on every write. All three dictionaries share one key
 * comparer, exist only between InitializeInScene and FinalizeInScene, and are nulled afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TellaDor;
using TellaDor.Exceptions;
using TellaDor.Services;
using UnityEngine.Events;

public class LiveDataBusService : MonoService, IDataBusService
{
    private static readonly string logTag = "Live Data Bus";
    private Dictionary<DataBusKey, DataBusObject> busInfo;
    private Dictionary<DataBusKey, List<Action<DataBusObject>>> busCallbacksOnWrite;
    private Dictionary<DataBusKey, List<Action<DataBusObject>>> busCallbacksOnChange;
    

    public override event ServiceReady OnServiceReady;
    public override event ServiceInitializationFailed OnServiceFailed;

    public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        // A second initialization reports failure and returns without rebuilding the dictionaries.
        if (CheckInstance())
        {
            OnServiceFailed?.Invoke(this, ServiceId.SmkService, SmkErrors.CommonErrorCodes.ServiceInitializedTwice,
                $"Service {ServiceName} has been instanced twice");
            return;
        }

        DataBusKeyComparer comparer = new DataBusKeyComparer();
        busInfo = new Dictionary<DataBusKey, DataBusObject>(comparer);
        busCallbacksOnWrite = new Dictionary<DataBusKey, List<Action<DataBusObject>>>(comparer);
        busCallbacksOnChange = new Dictionary<DataBusKey, List<Action<DataBusObject>>>(comparer);
        IsServiceReady = true;
        if ( ObjectUtil.IsNotNull(OnServiceReady) )
        {
            OnServiceReady(this);
        }
    }

    public DataBusObject Read(DataBusKey id)
    {
        try
        {
            // An absent key yields null; an exception, such as one from a null busInfo after
            // finalization, is logged and turned into an object holding a null value.
            return busInfo.ContainsKey(id) ? busInfo[id] : null;
        }
        catch (Exception e)
        {
            Debug.LogException( new SMKException( ModuleErrors.SERVICE, SmkErrors.SceneryErrors.BusReadError, "" ) );
            Debug.LogError(logTag + " Live Data Bus Service: " +id + "Not Founded On Bus");
            return new DataBusObject(id, null);
        }
    }

    public T Read<T>(DataBusKey id)
    {
        // Requires the key to be present and hold a T: an absent key makes Read return null, and
        // Value is then read from it.
        return (T) Read(id).Value;
    }

    public bool TryRead(DataBusKey id, out DataBusObject data)
    {
        data = busInfo.ContainsKey(id) ? busInfo[id] : null;
        return data != null;
    }
    
    public bool TryRead(string key, out DataBusObject data)
    {
        // Linear scan comparing each key's key field with the string; the first match wins, and no
        // match leaves data null and returns false.
        DataBusKey searchedKey = null;
        foreach (var databuskey in busInfo.Keys)
        {
            if (databuskey.key.Equals(key))
            {
                searchedKey = databuskey;
                break;
            }
        }

        data = ObjectUtil.IsNotNull(searchedKey) && busInfo.ContainsKey(searchedKey) ? busInfo[searchedKey] : null;
        return data != null;
    }
    
    /// <summary>
    /// Returns false whenever the value equals default(T), even for a present key: a stored 0 read
    /// as int gives data 0 and false.
    /// </summary>
    public bool TryRead<T>(DataBusKey id, out T data)
    {
        if ( TryRead(id, out var dataBusObject) )
        {
            data = (T) dataBusObject.Value;
        }
        else
        {
            data = default ( T );
        }
        return ! object.Equals(data, default(T));
    }
    
    public Dictionary<DataBusKey, DataBusObject> GetBusStatus()
    {
        return busInfo;
    }
    
    /// <summary>
    /// E.g. writing 5 to a new key runs on-change then on-write; writing 5 again runs only
    /// on-write; writing 6 runs both.
    /// </summary>
    public void Write(DataBusKey id, object data)
    {
        if (busInfo.ContainsKey(id))
        {
            var oldValue = busInfo[id].Value;
            // The same DataBusObject is kept and mutated, so anyone holding it from an earlier
            // Read sees the new value.
            busInfo[id].Value = data;
            if (object.Equals(oldValue, data) == false)
            {
                Callback(id, busInfo[id], busCallbacksOnChange);
            }
        }
        else
        {
            busInfo[id] = new DataBusObject(id, data);
            Callback(id, busInfo[id], busCallbacksOnChange);
        }
        
        Callback(id, busInfo[id], busCallbacksOnWrite);
    }

    public void SubscribeOnWriteValue(DataBusKey id, Action<DataBusObject> callback)
    {
        // Duplicates are kept; a callback subscribed twice runs twice per event.
        if (busCallbacksOnWrite.ContainsKey(id))
        {
            busCallbacksOnWrite[id].Add(callback);
        }
        else
        {
            busCallbacksOnWrite[id] = new List<Action<DataBusObject>>{callback};
        }
    }

    public void UnsubscribeOnWriteValue(DataBusKey id, Action<DataBusObject> callback)
    {
        // Returns quietly after FinalizeInScene has nulled the dictionaries.
        if(ObjectUtil.IsNull(busCallbacksOnWrite))
        { return; }
        if (busCallbacksOnWrite.ContainsKey(id) && busCallbacksOnWrite[id].Contains(callback))
        {
            // Removes one occurrence; a key whose list empties is dropped so Callback returns
            // early for it.
            busCallbacksOnWrite[id].Remove(callback);
            if (busCallbacksOnWrite[id].Any() == false)
            {
                busCallbacksOnWrite.Remove(id);
            }
        }
    }

    public void SubscribeOnChangeValue(DataBusKey id, Action<DataBusObject> callback)
    {
        if (busCallbacksOnChange.ContainsKey(id))
        {
            busCallbacksOnChange[id].Add(callback);
        }
        else
        {
            busCallbacksOnChange[id] = new List<Action<DataBusObject>>{callback};
        }
    }

    public void UnsubscribeOnChangeValue(DataBusKey id, Action<DataBusObject> callback)
    {
        // Mirrors UnsubscribeOnWriteValue for the on-change table.
        if(ObjectUtil.IsNull(busCallbacksOnChange))
        { return; }
        if (busCallbacksOnChange.ContainsKey(id) && busCallbacksOnChange[id].Contains(callback))
        {
            busCallbacksOnChange[id].Remove(callback);
            if (busCallbacksOnChange[id].Any() == false)
            {
                busCallbacksOnChange.Remove(id);
            }
        }
    }

    void Callback(DataBusKey id, DataBusObject value, Dictionary<DataBusKey, List<Action<DataBusObject>>> dictionaryToCallBack)
    {
        if (dictionaryToCallBack.ContainsKey(id) == false)
        { return; }

        var callbacks = dictionaryToCallBack[id];
        // A callback may subscribe or unsubscribe the same key while it runs, so a snapshot
        // of this list is enumerated.
        foreach (var callback in callbacks.ToList())
        {
            callback(value);
        }  
    }

    /// <summary>
    /// Only clears the ready flag; values and subscriptions stay until FinalizeInScene.
    /// </summary>
    public void OnExerciseEndInScene()
    {
        IsServiceReady = false;
    }

    public void FinalizeInScene()
    {
        busInfo.Clear();
        // Empties each callback list before the tables themselves, then nulls all three until the
        // next InitializeInScene.
        for (int i = 0; i < busCallbacksOnWrite.Keys.Count; i++)
        {
            busCallbacksOnWrite[busCallbacksOnWrite.Keys.ToList()[i]].Clear();
        }
        busCallbacksOnWrite.Clear();
        for (int i = 0; i < busCallbacksOnChange.Keys.Count; i++)
        {
            busCallbacksOnChange[busCallbacksOnChange.Keys.ToList()[i]].Clear();
        }
        busCallbacksOnChange.Clear();
        busInfo = null;
        busCallbacksOnWrite = null;
        busCallbacksOnChange = null;
    }
}
