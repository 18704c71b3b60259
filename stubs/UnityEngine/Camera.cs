// Stand-in for UnityEngine: Camera and the render texture it draws into, keeping the state set on them.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public int cullingMask = -1;
        public float farClipPlane = 1000f;

        /// <summary>
        /// The ray from the camera through a screen point, with the field of view and the screen's
        /// aspect.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = (2f * position.x / Screen.width - 1f) * h * Screen.width / Screen.height;
            float y = (2f * position.y / Screen.height - 1f) * h;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }

        /// <summary>
        /// The screen point where a world point is seen (the inverse of ScreenPointToRay), its z the
        /// depth in front of the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = (local.x / local.z / (h * Screen.width / Screen.height) + 1f) * 0.5f * Screen.width;
            float y = (local.y / local.z / h + 1f) * 0.5f * Screen.height;
            return new Vector3(x, y, local.z);
        }

        public RenderTexture targetTexture { get; set; }
    }

    public class RenderTexture : Object
    {
        public RenderTexture(int width, int height, int depth)
        {
        }
    }
}
