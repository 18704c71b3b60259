// Stand-in for UnityEngine: AudioSource, a sound source that keeps its clip and whether it plays; no sound.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("AudioSource: " + name + " plays");
        }

        public void Stop()
        {
            if (isPlaying)
            {
                Debug.Log("AudioSource: " + name + " stops");
            }
            isPlaying = false;
        }
    }
}
