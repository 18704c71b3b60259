// Stand-in for the runtime transform gizmos library (RTG): the gizmos engine, its object gizmos and the focus camera.
using UnityEngine;

namespace RTG
{
    public class Gizmo
    {
        public bool IsEnabled { get; private set; }

        public void SetEnabled(bool enabled)
        {
            IsEnabled = enabled;
        }
    }

    /// <summary>
    /// A gizmo that moves, rotates or scales its target object.
    /// </summary>
    public class ObjectTransformGizmo
    {
        public Gizmo Gizmo { get; } = new Gizmo();

        public void SetTargetObject(GameObject targetObject)
        {
        }
    }

    public class RTGizmosEngine
    {
        private static RTGizmosEngine _instance;

        public static RTGizmosEngine Get => _instance ?? (_instance = new RTGizmosEngine());

        public Camera WorkCamera { get; set; }

        public ObjectTransformGizmo CreateObjectMoveGizmo() => new ObjectTransformGizmo();

        public ObjectTransformGizmo CreateObjectRotationGizmo() => new ObjectTransformGizmo();

        public ObjectTransformGizmo CreateObjectScaleGizmo() => new ObjectTransformGizmo();
    }

    public class RTFocusCamera : MonoBehaviour
    {
        public Camera TargetCamera { get; private set; }

        public void SetTargetCamera(Camera camera)
        {
            TargetCamera = camera;
        }
    }
}
