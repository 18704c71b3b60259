using System;
using UnityEngine;

namespace TellaDor.Services.Audio
{
    /// <summary>
    /// The sound engine for the whole run: loads the product's banks, plays and stops events, and
    /// sets parameters, states, switches and auxiliary sends.
    /// </summary>
    public interface IGlobalAudioService : IService, IDisposable
    {
        void GlobalInitialization();

        string CurrentAudioBank();

        bool IsBankLoaded();

        PlayingAudioId PlayEvent(AudioID audio, GameObject obj);

        PlayingAudioId PlayEvent(string audio, GameObject obj);

        PlayingAudioId PlayEventWithCallback(string audio, GameObject obj, AkCallbackManager.EventCallback callback);

        void StopEvent(PlayingAudioId id);

        void StopAll();

        void SetState(AudioGroupID state);

        void SetSwitch(AudioGroupID state, GameObject go);

        void SetSwitch(string group, string state, GameObject go);

        void SetValue(AudioID variable, float value);

        void SetValue(AudioID variable, float value, GameObject go);

        void SetAuxiliarySend(AudioGroupID auxiliary, float setValue, GameObject go);
    }
}
