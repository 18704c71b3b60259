using Perception;
using TellaDor.Services.AWSCamera;
using UnityEngine;

namespace TellaDor.Services
{
    public enum TCameraState
    {
        DRIVING,
        EXTERNAL,
        CINEMATIC,
        SCENE,
        TRAFFIC
    }

    public enum APPLY_ON_CAMERA
    {
        PI_CAMERA,
        PO_CAMERA,
        BOTH
    }

    /// <summary>
    /// The camera input actions' ids in the input map.
    /// </summary>
    public static class ButtonCode
    {
        public const int CAM_BTN_DRIVING = 120;
        public const int CAM_BTN_EXTERNAL = 121;
        public const int CAM_BTN_TRAFFIC = 122;
        public const int CAM_BTN_ENVIRONMENT = 123;
        public const int CAM_BTN_CINEMATIC = 124;
        public const int OPEN_CAMERA_CONFIG = 125;
        public const int GLASSES_CHANGE_CAM_1 = 126;
        public const int GLASSES_CHANGE_CAM_2 = 127;
        public const int GLASSES_CHANGE_CAM_3 = 128;
        public const int GLASSES_CHANGE_CAM_4 = 129;
        public const int GLASSES_CHANGE_CAM_5 = 130;
        public const int GLASSES_CHANGE_CAM_6 = 131;
        public const int GLASSES_CHANGE_CAM_7 = 132;
        public const int GLASSES_CHANGE_CAM_8 = 133;
    }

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

        public Camera[] EnvironmentCameras => GetComponentsInChildren<Camera>(true);

        public Collider CameraCollider => GetComponent<Collider>();

        public GameObject CameraGameObject => gameObject;

        public void EnableInstancedCamerasWithLayer(bool enable, string layer)
        {
            int layerIndex = LayerMask.NameToLayer(layer);
            foreach (var screen in GetComponentsInChildren<Camera>(true))
            {
                if (screen.gameObject.layer == layerIndex)
                {
                    screen.enabled = enable;
                }
            }
        }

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
            if (nextLevel && BreathalyzerLevel < BreathalyzerLevel.HIGH)
            {
                BreathalyzerLevel++;
            }
        }

        public void ApplyNextTirednessLevel(bool nextLevel)
        {
            if (nextLevel && TirednessLevel < TirednessLevel.HIGH)
            {
                TirednessLevel++;
            }
        }
    }
}
