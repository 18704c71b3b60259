using System;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// A blade's edge: it drags while it is down at the ground's height, and tells each change.
    /// </summary>
    public class BladeDraggingTrigger : MonoBehaviour
    {
        public float groundHeight;

        private bool _dragging;

        public event Action<bool> onDragging;

        public bool IsDragging() => _dragging;

        private void Update()
        {
            bool dragging = transform.position.y <= groundHeight;
            if (dragging != _dragging)
            {
                _dragging = dragging;
                onDragging?.Invoke(dragging);
            }
        }
    }
}
