/*
 * Wraps the Wwise sound engine for the whole application. GlobalInitialization loads the common
 * and product banks named in configuration, sets the master volume parameter to 100 and raises
 * OnServiceReady; Dispose stops all sounds, unloads the banks and removes its speech handlers.
 * Play and stop calls check one loaded flag, so they return null or do nothing until a bank has
 * loaded, while parameter, state, switch and aux calls go straight to the engine. While the
 * locution service speaks, master volume switches to the configured value, then returns to 100.
 */
using System;
using TellaDor.Configuration;
using TellaDor.Services.Locutions;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio {
    public class GlobalAudioService : MonoBehaviour, IGlobalAudioService {

        //Dependency Injection
        [Inject] private IConfiguration configuration;
        [Inject] private IGlobalLocutionService globalLocutionService;

        //----------------------------------

        private string currentLoadedBank = string.Empty;
        /// <summary>
        /// Shared by both banks: it becomes true once either load succeeds, and nothing here sets
        /// it back to false.
        /// </summary>
        private bool bankLoaded;

        //----------------------------------

        public string ServiceName => GetType().Name;
        public bool IsServiceReady { get; private set; }
        public event ServiceReady OnServiceReady;

        public event ServiceInitializationFailed OnServiceFailed;

        
        /// <summary>
        /// The common bank loads first, so if both loads succeed, currentLoadedBank ends up naming
        /// the product bank.
        /// </summary>
        public void GlobalInitialization() {
            if (ObjectUtil.IsNotNull(configuration.ProductModel.CommonAudiobank)) {
                LoadBank(configuration.ProductModel.CommonAudiobank);
            }

            if (ObjectUtil.IsNotNull(configuration.ProductModel.Audiobank)) {
                LoadBank(configuration.ProductModel.Audiobank);
            }
        
            SetMasterVolume(100f);
            globalLocutionService.OnSpeakStarted += OnSpeakStarted;
            globalLocutionService.OnSpeakCompleted += OnSpeakCompleted;

            IsServiceReady = true;

            if (ObjectUtil.IsNotNull(OnServiceReady)) {
                OnServiceReady(this);
            }
        }
        
        public void Dispose() {
            AkSoundEngine.StopAll();
        
            if (ObjectUtil.IsNotNull(configuration.ProductModel.CommonAudiobank)) {
                UnloadBank(configuration.ProductModel.CommonAudiobank);
            }

            if (ObjectUtil.IsNotNull(configuration.ProductModel.Audiobank)) {
                UnloadBank(configuration.ProductModel.Audiobank);
            }
            
            globalLocutionService.OnSpeakStarted -= OnSpeakStarted;
            globalLocutionService.OnSpeakCompleted -= OnSpeakCompleted;
        }
        
        private void LoadBank(string bank) {
            uint bankID;
            // Only an AK_Success result marks the bank as loaded; the returned bank id is not
            // kept.
            AKRESULT result = AkSoundEngine.LoadBank(bank, -1, out bankID);
            
            if (result == AKRESULT.AK_Success) {
                bankLoaded = true;
                currentLoadedBank = bank;
            }
        }
    
        private void UnloadBank(string bank) {
        
            // Because the flag is shared, both unload calls run once either bank has loaded.
            if (bankLoaded) {
                AkBankManager.UnloadBank(bank);
            }
        }

        public string CurrentAudioBank() {
            return currentLoadedBank;
        }
    
        public PlayingAudioId PlayEvent(AudioID audio, GameObject obj) {
        
            // Callers get null instead of a playing id when no bank is loaded, so they must treat
            // null as nothing playing.
            if (!IsBankLoaded()) {
                return null;
            }
        
            return new PlayingAudioId(AkSoundEngine.PostEvent(audio.Name, obj));
        }
    
        public PlayingAudioId PlayEvent(string audio, GameObject obj) {
        
            if (!IsBankLoaded()) {
                return null;
            }
        
            return new PlayingAudioId(AkSoundEngine.PostEvent(audio, obj));
        }

        public PlayingAudioId PlayEventWithCallback(string audio, GameObject obj, AkCallbackManager.EventCallback callback) {
            // Unlike PlayEvent, this posts without the bank check and asks the engine to call back
            // at the end of the event.
            return new PlayingAudioId(AkSoundEngine.PostEvent(audio, obj, (uint)AkCallbackType.AK_EndOfEvent, callback, null));
        }
        
        public void StopEvent(PlayingAudioId id) {

            // Nothing is stopped before a bank has loaded.
            if (!bankLoaded) {
                return;
            }
        
            AkSoundEngine.StopPlayingID(id.Id);
        }

        public void StopAll() {
            AkSoundEngine.StopAll();
        }
    
        public void SetState(AudioGroupID state) {
            // Uses only the two names; an AudioGroupID built from numbers passes empty strings
            // here.
            AkSoundEngine.SetState(state.GroupName, state.Name);
        }
    
        public void SetSwitch(AudioGroupID state, GameObject go) {
            AkSoundEngine.SetSwitch(state.GroupName, state.Name, go);
        }
        
        public void SetSwitch(string group, string state, GameObject go) {
            AkSoundEngine.SetSwitch(group, state, go);
        }

        public void SetValue(AudioID variable, float value) {
            AkSoundEngine.SetRTPCValue(variable.Name, value);
        }

        public void SetValue(AudioID variable, float value, GameObject go) {
            AkSoundEngine.SetRTPCValue(variable.Name, value, go);
        }

        public void SetAuxiliarySend(AudioGroupID auxiliary, float setValue, GameObject go) {
            // Sends the object to a single aux bus, picked by the numeric Id of the group id (its
            // names are ignored), at level setValue.
            var effectPostions = new AkAuxSendArray();
            effectPostions.Add(auxiliary.Id, setValue);
            AkSoundEngine.SetGameObjectAuxSendValues(go, effectPostions, (uint)effectPostions.Count());
        }
        
        public bool IsBankLoaded() {
            return bankLoaded;
        }

        private void SetMasterVolume(float volume) {
            SetValue(AudioConstants.Parameters.MasterVolume, volume);
        }

        private void OnSpeakStarted() {
            // Sets the master volume to the configured level for the length of a speech;
            // OnSpeakCompleted restores 100.
            SetMasterVolume(configuration.ProductModel.VolumeMaster);
        }

        private void OnSpeakCompleted() {
            SetMasterVolume(100f);
        }
    }
}
