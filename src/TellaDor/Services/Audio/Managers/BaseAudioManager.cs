/*
 * Common lifecycle and playback helpers for scene audio managers. A manager registers with the
 * scene audio service in Start; the service calls Init, and from then on Unity's Update forwards
 * to UpdateManager each frame until Finish. Finish stops every sound started through PlayEvent and
 * then runs FinalizeManager, and OnDestroy calls it if it has not run yet. Subclasses override the
 * three hooks and route playback through these helpers so their sounds are tracked.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio.Managers {
    public class BaseAudioManager : MonoBehaviour, ISceneAudioManager {

        [Inject] protected IGlobalAudioService globalAudioService;
        [Inject] protected ISceneAudioService sceneAudioService;

        protected bool initialized;
        private List<PlayingAudioId> playingAudios = new List<PlayingAudioId>();

        public enum CollisionMaterial {
            Concrete,
            Container,
            Shelving,
            Can,
            Box,
            Metal,
            Wood,
            Meat,
            Plastic,
            None
        }
        
        protected virtual void InitManager() {}
        protected virtual void FinalizeManager() {}
        protected virtual void UpdateManager() {}

        protected virtual void Start() {
            sceneAudioService.RegisterManager(this);
        }

        /// <summary>
        /// InitManager runs before the flag is set, so no UpdateManager call sees a manager that is
        /// still initializing.
        /// </summary>
        public void Init() {
            InitManager();
    
            initialized = true;
        }
    
        public void Finish() {
            // Clearing the flag first keeps Update from calling UpdateManager while sounds are
            // stopped and state is torn down.
            initialized = false;
    
            StopAllSounds();
    
            FinalizeManager();
        }
    
        private void Update() {
            if (!initialized) {
                return;
            }
    
            UpdateManager();
        }
        
        private void OnDestroy() {
            if (initialized) {
                Finish();
            }
        }
    
        protected PlayingAudioId PlayEvent(AudioID audioId) {
            return PlayEvent(audioId, gameObject);
        }
    
        protected PlayingAudioId PlayEvent(AudioID audioId, GameObject go) {
    
            // A null AudioID posts nothing and returns null; otherwise the global service's
            // result, which is null when no bank is loaded, is recorded for Finish.
            if (ObjectUtil.IsNull(audioId)) {
                return null;
            }
            
            var playingAudioId = globalAudioService.PlayEvent(audioId, go);

            if (ObjectUtil.IsNull(playingAudios)) {
                return null;
            }
            
            playingAudios.Add(playingAudioId);
    
            return playingAudioId;
        }
        
        /// <summary>
        /// Stops the engine event only: the caller's own variable keeps its value, unlike with the
        /// ref overload.
        /// </summary>
        protected void StopEvent(PlayingAudioId audioId, bool remove = true) {
            StopEvent(ref audioId, remove);
        }
        
        /// <summary>
        /// Stops the event, drops it from the tracking list unless remove is false, and sets the
        /// caller's variable to null so a later null check can start the sound again.
        /// </summary>
        protected void StopEvent(ref PlayingAudioId audioId, bool remove = true) {
            if (ObjectUtil.IsNull(audioId)) {
                return;
            }
    
            globalAudioService.StopEvent(audioId);
    
            if (ObjectUtil.IsNotNull(playingAudios) && playingAudios.Contains(audioId) && remove) {
                playingAudios.Remove(audioId);
            }
    
            audioId = null;
        }
    
        protected void SetState(AudioGroupID state) {
            globalAudioService.SetState(state);
        }
    
        protected void SetSwitch(AudioGroupID state) {
            globalAudioService.SetSwitch(state, gameObject);
        }
    
        protected void SetSwitch(AudioGroupID state, GameObject go) {
            globalAudioService.SetSwitch(state, go);
        }

        protected void SetValue(AudioID variable, float value) {
            globalAudioService.SetValue(variable, value);
        }

        protected void SetValue(AudioID variable, float value, GameObject go) {
            globalAudioService.SetValue(variable, value, go);
        }
    
        protected void SetAuxiliarySend(AudioGroupID auxiliary, float setValue, GameObject go) {
            globalAudioService.SetAuxiliarySend(auxiliary, setValue, go);
        }
    
        private void StopAllSounds() {
    
            if (ObjectUtil.IsNull(playingAudios)) {
                return;
            }
    
            CollectionUtils.RemoveAllNulls(playingAudios);
    
            foreach (var audio in playingAudios) {
                // Passes remove = false because removing from the list inside this foreach would
                // make the enumerator throw.
                StopEvent(audio, false);
            }
    
            playingAudios.Clear();
            playingAudios = null;
        }

    }
}
