/*
 * Scene component that groups a camera rig's setting, pivot, state and behaviour with the
 * impairment levels applied to it. The child cameras, collider and perception controller are
 * looked up again on every property read instead of being cached.
 */
using Perception;
using TellaDor.Services.AWSCamera;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// A view of the scene: one camera per screen under one transform placed on a pivot, its
    /// setting and behaviour, and the drunk and tired driver effects it renders with.
    /// </summary>
    public class LogicCamera : MonoBehaviour, ILogicCamera
    {
        public LogicCameraSetting Setting { get; set; }

        public Pivot Pivot { get; set; }

        public TCameraState State { get; set; }

        public CAMERA_BEHAVIOUR Behaviour { get; set; }

        public BreathalyzerLevel BreathalyzerLevel { get; private set; }

        public TirednessLevel TirednessLevel { get; private set; }

        public ICameraPerceptionController PerceptionController => GetComponent<ICameraPerceptionController>();

        /// <summary>
        /// Inactive children are included, so disabled screens are listed too.
        /// </summary>
        public Camera[] EnvironmentCameras => GetComponentsInChildren<Camera>(true);

        public Collider CameraCollider => GetComponent<Collider>();

        public GameObject CameraGameObject => gameObject;

        public void EnableInstancedCamerasWithLayer(bool enable, string layer)
        {
            // NameToLayer gives -1 for an unknown layer name, and no game object has that layer,
            // so then no camera changes.
            int layerIndex = LayerMask.NameToLayer(layer);
            foreach (var screen in GetComponentsInChildren<Camera>(true))
            {
                if (screen.gameObject.layer == layerIndex)
                {
                    screen.enabled = enable;
                }
            }
        }

        /// <summary>
        /// Sets the level directly with no bound check, unlike the Next methods.
        /// </summary>
        public void ApplyBreathalyerLevel(BreathalyzerLevel level)
        {
            BreathalyzerLevel = level;
        }

        public void ApplyTirednessLevel(TirednessLevel level)
        {
            TirednessLevel = level;
        }

        public void ApplyNextBreathalyerLevel(bool nextLevel)
        {
            // Goes up one level per call with true and stops at HIGH; false leaves the level
            // unchanged.
            if (nextLevel && BreathalyzerLevel < BreathalyzerLevel.HIGH)
            {
                BreathalyzerLevel++;
            }
        }

        public void ApplyNextTirednessLevel(bool nextLevel)
        {
            // The same capped one-step increase, for tiredness.
            if (nextLevel && TirednessLevel < TirednessLevel.HIGH)
            {
                TirednessLevel++;
            }
        }
    }
}
