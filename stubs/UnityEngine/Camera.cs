// Stand-in for UnityEngine: Camera and the render texture it draws into, keeping the state set on them.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public int cullingMask = -1;

        public RenderTexture targetTexture { get; set; }
    }

    public class RenderTexture : Object
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }

        public int height { get; }
    }
}
