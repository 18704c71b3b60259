// Stand-in for UnityEngine: video clips (UnityEngine.Video).
namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
    }
}
