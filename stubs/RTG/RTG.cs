// Stand-in for the runtime transform gizmos library (RTG): the gizmos engine, its object gizmos dragged with the left mouse button, the app that updates them and the focus camera.
using System.Collections.Generic;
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
    /// A gizmo that moves, rotates or scales its target object as the mouse drags it: a move
    /// follows the mouse on the target's horizontal plane, a rotation turns it a degree about the
    /// vertical per pixel across, a scale grows it a hundredth per pixel across.
    /// </summary>
    public class ObjectTransformGizmo
    {
        public enum Kind
        {
            Move,
            Rotation,
            Scale
        }

        private readonly Kind _kind;

        public ObjectTransformGizmo(Kind kind)
        {
            _kind = kind;
        }

        public Gizmo Gizmo { get; } = new Gizmo();

        public GameObject TargetObject { get; private set; }

        public void SetTargetObject(GameObject targetObject)
        {
            TargetObject = targetObject;
        }

        public void Drag(Camera camera, Vector3 from, Vector3 to)
        {
            Transform target = TargetObject.transform;
            if (_kind == Kind.Move)
            {
                target.position += OnPlane(camera.ScreenPointToRay(to), target.position.y) - OnPlane(camera.ScreenPointToRay(from), target.position.y);
            }
            else if (_kind == Kind.Rotation)
            {
                target.rotation = Quaternion.Euler(0f, to.x - from.x, 0f) * target.rotation;
            }
            else
            {
                target.localScale *= 1f + (to.x - from.x) / 100f;
            }
        }

        private static Vector3 OnPlane(Ray ray, float height)
        {
            return ray.origin + ray.direction * ((height - ray.origin.y) / ray.direction.y);
        }
    }

    public class RTGizmosEngine
    {
        private static RTGizmosEngine _instance;

        public static RTGizmosEngine Get => _instance ?? (_instance = new RTGizmosEngine());

        public Camera WorkCamera { get; set; }

        private readonly List<ObjectTransformGizmo> _gizmos = new List<ObjectTransformGizmo>();

        private Vector3 _lastMousePosition;

        public ObjectTransformGizmo CreateObjectMoveGizmo() => Create(ObjectTransformGizmo.Kind.Move);

        public ObjectTransformGizmo CreateObjectRotationGizmo() => Create(ObjectTransformGizmo.Kind.Rotation);

        public ObjectTransformGizmo CreateObjectScaleGizmo() => Create(ObjectTransformGizmo.Kind.Scale);

        private ObjectTransformGizmo Create(ObjectTransformGizmo.Kind kind)
        {
            var gizmo = new ObjectTransformGizmo(kind);
            _gizmos.Add(gizmo);
            return gizmo;
        }

        /// <summary>
        /// Drags the enabled gizmos' targets by the mouse's move since the last update while the
        /// left mouse button stays held.
        /// </summary>
        public void Update()
        {
            Vector3 mouse = Input.mousePosition;
            if (Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0))
            {
                foreach (ObjectTransformGizmo gizmo in _gizmos)
                {
                    if (gizmo.Gizmo.IsEnabled && gizmo.TargetObject != null)
                    {
                        gizmo.Drag(WorkCamera, _lastMousePosition, mouse);
                    }
                }
            }
            _lastMousePosition = mouse;
        }
    }

    /// <summary>
    /// The gizmos' app: it updates the gizmos engine while it is active.
    /// </summary>
    public class RTGApp : MonoBehaviour
    {
        private void Update()
        {
            RTGizmosEngine.Get.Update();
        }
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
