// Stand-in for the VLC video player plug-in's PlayVLC component: it plays a camera stream by its address (the host prints what it plays; no video).
using UnityEngine;

public class PlayVLC : MonoBehaviour
{
    /// <summary>
    /// The stream playing, null when stopped.
    /// </summary>
    public string Url { get; private set; }

    public void PlayFoscam(string url)
    {
        Url = url;
        Debug.Log("PlayVLC: playing " + url);
    }

    public void StopFoscam()
    {
        if (Url != null)
        {
            Debug.Log("PlayVLC: stopped " + Url);
        }
        Url = null;
    }
}
