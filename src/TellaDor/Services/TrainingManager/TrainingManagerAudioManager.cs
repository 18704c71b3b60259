using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// The exercise's own audio clips by id; a clip plays only while the audio source is enabled.
    /// </summary>
    public class TrainingManagerAudioManager : MonoBehaviour
    {
        private readonly Dictionary<string, string> clips = new Dictionary<string, string>();
        private bool sourceEnabled;

        public void EnableAudioSource(bool enable)
        {
            sourceEnabled = enable;
        }

        public void LoadAudioClip(string id, string path)
        {
            clips[id] = path;
        }

        public void PlayAudioClip(string id)
        {
            string path;
            if (sourceEnabled && clips.TryGetValue(id, out path))
            {
                Debug.Log("[Audio] " + path);
            }
        }
    }
}
