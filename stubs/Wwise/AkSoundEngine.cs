// Stand-in for Wwise: the sound engine keeps the loaded banks, the events playing per game object, the RTPC values (aux sends among them), states and switches, and logs each change in one line; no sound.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AKRESULT
{
    AK_Success = 1,
    AK_Fail = 2,
    AK_BankAlreadyLoaded = 3
}

public enum AkCallbackType
{
    AK_EndOfEvent = 0x0001
}

public class AkCallbackInfo
{
}

public static class AkCallbackManager
{
    public delegate void EventCallback(object in_cookie, AkCallbackType in_type, AkCallbackInfo in_info);
}

public class AkAuxSendArray
{
    private readonly List<KeyValuePair<uint, float>> _sends = new List<KeyValuePair<uint, float>>();

    public IList<KeyValuePair<uint, float>> Sends => _sends;

    public void Add(uint auxBusId, float value) => _sends.Add(new KeyValuePair<uint, float>(auxBusId, value));

    public int Count() => _sends.Count;
}

public static class AkBankManager
{
    public static void UnloadBank(string bankName) => AkSoundEngine.UnloadBank(bankName);
}

public static class AkSoundEngine
{
    public const uint AK_INVALID_PLAYING_ID = 0;

    private static readonly Dictionary<string, uint> _banks = new Dictionary<string, uint>();
    private static readonly Dictionary<uint, KeyValuePair<string, GameObject>> _playing = new Dictionary<uint, KeyValuePair<string, GameObject>>();
    private static readonly Dictionary<string, float> _rtpc = new Dictionary<string, float>();
    private static readonly Dictionary<string, string> _states = new Dictionary<string, string>();
    private static readonly Dictionary<string, string> _switches = new Dictionary<string, string>();
    private static uint _nextId;

    static AkSoundEngine()
    {
        EngineLoop.Resetting += Term;
    }

    /// <summary>
    /// Every event posted since the start, in order, as "event@object".
    /// </summary>
    public static readonly List<string> Posted = new List<string>();

    public static IEnumerable<string> LoadedBanks => _banks.Keys;

    public static AKRESULT LoadBank(string bankName, int memPoolId, out uint bankId)
    {
        if (_banks.TryGetValue(bankName, out bankId))
        {
            return AKRESULT.AK_BankAlreadyLoaded;
        }
        // The id is the count of loaded banks plus one, so it depends on load order; Wwise derives
        // a bank's id from its name.
        bankId = (uint)_banks.Count + 1;
        _banks[bankName] = bankId;
        Debug.Log("Wwise: bank " + bankName + " loaded");
        return AKRESULT.AK_Success;
    }

    public static AKRESULT UnloadBank(string bankName)
    {
        if (!_banks.Remove(bankName))
        {
            return AKRESULT.AK_Fail;
        }
        Debug.Log("Wwise: bank " + bankName + " unloaded");
        return AKRESULT.AK_Success;
    }

    /// <summary>
    /// Posts the event on the object; without a loaded bank nothing plays and the id is invalid.
    /// </summary>
    public static uint PostEvent(string eventName, GameObject gameObject)
    {
        // Any loaded bank lets any non-empty event name play here; Wwise needs the event to be in
        // a loaded bank.
        if (_banks.Count == 0 || string.IsNullOrEmpty(eventName))
        {
            return AK_INVALID_PLAYING_ID;
        }
        uint id = ++_nextId;
        // Events stay playing until StopPlayingID or StopAll, since nothing here ends them on
        // their own; in Wwise an event ends when its sounds finish.
        _playing[id] = new KeyValuePair<string, GameObject>(eventName, gameObject);
        Posted.Add(eventName + "@" + Name(gameObject));
        Debug.Log("Wwise: event " + eventName + " on " + Name(gameObject));
        return id;
    }

    public static uint PostEvent(string eventName, GameObject gameObject, uint flags, AkCallbackManager.EventCallback callback, object cookie)
    {
        // The flags, callback and cookie are dropped, so an end-of-event callback never fires
        // here; Wwise calls it when the event ends.
        return PostEvent(eventName, gameObject);
    }

    public static bool IsPlaying(string eventName)
    {
        foreach (var playing in _playing.Values)
        {
            if (playing.Key == eventName)
            {
                return true;
            }
        }
        return false;
    }

    public static void StopPlayingID(uint playingId)
    {
        KeyValuePair<string, GameObject> playing;
        if (_playing.TryGetValue(playingId, out playing))
        {
            _playing.Remove(playingId);
            Debug.Log("Wwise: event " + playing.Key + " stopped on " + Name(playing.Value));
        }
    }

    public static void StopAll()
    {
        if (_playing.Count > 0)
        {
            Debug.Log("Wwise: all " + _playing.Count + " events stopped");
        }
        _playing.Clear();
    }

    public static AKRESULT SetState(string group, string state)
    {
        if (Change(_states, group, state))
        {
            Debug.Log("Wwise: state " + group + " = " + state);
        }
        return AKRESULT.AK_Success;
    }

    public static string GetState(string group)
    {
        string state;
        return _states.TryGetValue(group, out state) ? state : null;
    }

    public static AKRESULT SetSwitch(string group, string state, GameObject gameObject)
    {
        if (Change(_switches, group + "@" + Name(gameObject), state))
        {
            Debug.Log("Wwise: switch " + group + " = " + state + " on " + Name(gameObject));
        }
        return AKRESULT.AK_Success;
    }

    public static string GetSwitch(string group, GameObject gameObject)
    {
        string state;
        return _switches.TryGetValue(group + "@" + Name(gameObject), out state) ? state : null;
    }

    public static AKRESULT SetRTPCValue(string name, float value) => SetRTPCValue(name, value, null);

    public static AKRESULT SetRTPCValue(string name, float value, GameObject gameObject)
    {
        _rtpc[gameObject == null ? name : name + "@" + Name(gameObject)] = value;
        return AKRESULT.AK_Success;
    }

    /// <summary>
    /// The value last set, on the object or globally when the object is null; 0 when never set.
    /// </summary>
    public static float GetRTPCValue(string name, GameObject gameObject = null)
    {
        float value;
        return _rtpc.TryGetValue(gameObject == null ? name : name + "@" + Name(gameObject), out value) ? value : 0f;
    }

    /// <summary>
    /// Each send is kept as the object's value of the aux bus's id.
    /// </summary>
    public static AKRESULT SetGameObjectAuxSendValues(GameObject gameObject, AkAuxSendArray sends, uint count)
    {
        for (int i = 0; i < count && i < sends.Count(); i++)
        {
            SetRTPCValue(sends.Sends[i].Key.ToString(), sends.Sends[i].Value, gameObject);
        }
        return AKRESULT.AK_Success;
    }

    /// <summary>
    /// Forgets the banks, events, values, states and switches, as a restart of the engine does.
    /// </summary>
    private static void Term()
    {
        _banks.Clear();
        _playing.Clear();
        _rtpc.Clear();
        _states.Clear();
        _switches.Clear();
        Posted.Clear();
    }

    private static bool Change(Dictionary<string, string> values, string key, string value)
    {
        string old;
        if (values.TryGetValue(key, out old) && old == value)
        {
            return false;
        }
        values[key] = value;
        return true;
    }

    private static string Name(GameObject gameObject) => gameObject == null ? "global" : gameObject.name;
}

/// <summary>
/// The native side of the array pools: a handle per pool, freed on delete.
/// </summary>
internal static class AkSoundEnginePINVOKE
{
    private static long _next;

    private static IntPtr New() => new IntPtr(System.Threading.Interlocked.Increment(ref _next));

    internal static IntPtr CSharp_new__ArrayPoolDefault() => New();
    /// <summary>
    /// Delete frees nothing and each Get returns a fixed pool id here; in Wwise these call into the
    /// native library.
    /// </summary>
    internal static void CSharp_delete__ArrayPoolDefault(IntPtr ptr) { }
    internal static int CSharp__ArrayPoolDefault_Get() => 0;
    internal static IntPtr CSharp_new__ArrayPoolLEngineDefault() => New();
    internal static void CSharp_delete__ArrayPoolLEngineDefault(IntPtr ptr) { }
    internal static int CSharp__ArrayPoolLEngineDefault_Get() => 1;
    internal static IntPtr CSharp_new__ArrayPoolSpatialAudio() => New();
    internal static void CSharp_delete__ArrayPoolSpatialAudio(IntPtr ptr) { }
    internal static int CSharp__ArrayPoolSpatialAudio_Get() => 2;
}
