using System;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// A blade's edge: it drags while it is down at the ground's height (the height of the ground
    /// part, within a centimetre), and tells each change.
    /// </summary>
    public class BladeDraggingTrigger : MonoBehaviour
    {
        public Transform ground;

        private bool _dragging;

        public event Action<bool> onDragging;

        public bool IsDragging() => _dragging;

        private void Update()
        {
            bool dragging = transform.position.y <= ground.position.y + 0.01f;
            if (dragging != _dragging)
            {
                _dragging = dragging;
                onDragging?.Invoke(dragging);
            }
        }
    }
}
