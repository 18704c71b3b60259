using System.Collections.Generic;
using System.Linq;
using Perception;
using TellaDor.Configuration;
using TellaDor.Services.AWSCamera;
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    public enum PIVOT_TYPE
    {
        DRIVING,
        EXTERNAL,
        CINEMATIC,
        SCENE,
        TRAFFIC
    }

    public enum PIVOT_SOURCE
    {
        LOCAL,
        REMOTE
    }

    public enum LOGIC_CAMERAS
    {
        MAIN,
        EXTERNAL,
        VR,
        OTHER
    }

    public enum BreathalyzerLevel
    {
        NONE,
        LOW,
        MEDIUM,
        HIGH
    }

    public enum TirednessLevel
    {
        NONE,
        LOW,
        MEDIUM,
        HIGH
    }

    public delegate void CameraPivotChanged(ILogicCamera logicCamera, Pivot pivot, PIVOT_TYPE type);

    public delegate void LogicCameraCreated();

    public delegate void CeilingChanged(bool isCeiling);

    public interface ICameraBehaviourData
    {
        CAMERA_BEHAVIOUR Behaviour { get; }

        GameObject Target { get; set; }

        Pivot Pivot { get; set; }
    }

    /// <summary>
    /// How a camera follows its pivot, and the object and pivot it follows.
    /// </summary>
    [System.Serializable]
    public abstract class AbstractCameraBehaviourData : ICameraBehaviourData
    {
        public PIVOT_TYPE pivotType;

        public CAMERA_BEHAVIOUR Behaviour { get; protected set; }

        public GameObject Target { get; set; }

        public Pivot Pivot { get; set; }
    }

    public class FollowTransformBehaviourData : AbstractCameraBehaviourData
    {
        public FollowTransformBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.SMOOTH_FOLLOW;
            pivotType = PIVOT_TYPE.EXTERNAL;
        }
    }

    /// <summary>
    /// A logic camera's kind and how it renders.
    /// </summary>
    public class LogicCameraSetting : ScriptableObject
    {
        public LOGIC_CAMERAS CameraType;
        public float fieldOfView = 60f;

        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>
    /// Settings the product configuration puts in place of the vehicle's; null keeps the vehicle's.
    /// </summary>
    public class LogicCamerasConfigurableSetting : ScriptableObject
    {
        public LogicCameraSetting SimulationCameraSetting;
        public LogicCameraSetting SimulationExternalCameraSetting;
        public LogicCameraSetting VRCameraSetting;
        public LogicCameraSetting PassengerCameraSetting;
    }

    /// <summary>
    /// A logic camera renders on one camera per screen of the product.
    /// </summary>
    public class CamParams
    {
        public CamParams()
        {
            Screens = 1;
        }

        public CamParams(IConfiguration configuration, IExerciseConfiguration exerciseConfiguration)
        {
            Screens = Mathf.Max(1, configuration.GetIntValue("Product_Screen_Number"));
        }

        public int Screens { get; }
    }

    public interface IAWSCameraSystem
    {
        ILogicCamera CreateCamera(LogicCameraSetting setting, CamParams camParams);

        void ChangePivot(ILogicCamera camera, Pivot pivot, PIVOT_TYPE type);

        void ChangeBehaviour(ILogicCamera camera, ICameraBehaviourData data);

        void ChangeRenderMode(ILogicCamera camera, LogicCameraSetting setting);
    }

    /// <summary>
    /// Creates logic cameras and places them on pivots with the pivot type's offsets.
    /// </summary>
    public class AWSCameraSystem : IAWSCameraSystem
    {
        public ILogicCamera CreateCamera(LogicCameraSetting setting, CamParams camParams)
        {
            var camera = new GameObject("LogicCamera " + setting.CameraType).AddComponent<LogicCamera>();
            for (int i = 0; i < camParams.Screens; i++)
            {
                var screen = new GameObject("Camera " + i);
                screen.transform.SetParent(camera.transform, false);
                screen.AddComponent<Camera>();
            }
            camera.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
            camera.gameObject.AddComponent<CameraPerceptionController>().Init();
            ChangeRenderMode(camera, setting);
            return camera;
        }

        public void ChangePivot(ILogicCamera camera, Pivot pivot, PIVOT_TYPE type)
        {
            var logicCamera = (LogicCamera)camera;
            PivotTypeIsUsed info = pivot.GetPivotTypeInfo(type);
            logicCamera.transform.SetParent(pivot.transform, false);
            logicCamera.transform.localPosition = info == null ? Vector3.zero : info.PositionOffset;
            logicCamera.transform.localRotation = Quaternion.Euler(info == null ? Vector3.zero : info.RotationOffset);
            logicCamera.Pivot = pivot;
            logicCamera.State = PivotTypeExtensions.Convert(type);
            Debug.Log($"Camera {logicCamera.name}: {type} view from pivot {pivot.Id}");
        }

        public void ChangeBehaviour(ILogicCamera camera, ICameraBehaviourData data)
        {
            ((LogicCamera)camera).Behaviour = data.Behaviour;
        }

        public void ChangeRenderMode(ILogicCamera camera, LogicCameraSetting setting)
        {
            var logicCamera = (LogicCamera)camera;
            logicCamera.Setting = setting;
            foreach (var screen in logicCamera.GetComponentsInChildren<Camera>(true))
            {
                screen.fieldOfView = setting.fieldOfView;
            }
        }
    }

    /// <summary>
    /// The pivots the cameras can take, local or received, and the one of each type in use.
    /// </summary>
    public class PivotHandler
    {
        private readonly Dictionary<PIVOT_SOURCE, List<Pivot>> _pivots = new Dictionary<PIVOT_SOURCE, List<Pivot>>
        {
            { PIVOT_SOURCE.LOCAL, new List<Pivot>() },
            { PIVOT_SOURCE.REMOTE, new List<Pivot>() }
        };

        private readonly Dictionary<(PIVOT_SOURCE, PIVOT_TYPE), int> _current = new Dictionary<(PIVOT_SOURCE, PIVOT_TYPE), int>();

        public void AddPivot(Pivot pivot, bool remote)
        {
            var pivots = _pivots[remote ? PIVOT_SOURCE.REMOTE : PIVOT_SOURCE.LOCAL];
            if (!pivots.Contains(pivot))
            {
                pivots.Add(pivot);
            }
        }

        public Pivot FirstPivot(PIVOT_SOURCE source, PIVOT_TYPE type)
        {
            _current[(source, type)] = 0;
            return Of(source, type).FirstOrDefault();
        }

        /// <summary>
        /// The pivot after the one in use, back to the first after the last; null when there is none.
        /// </summary>
        public void NextPivot(PIVOT_SOURCE source, PIVOT_TYPE type, APPLY_ON_CAMERA applyOn, out List<Pivot> pivots)
        {
            var ofType = Of(source, type);
            int index = _current.TryGetValue((source, type), out int current) && ofType.Count > 0 ? (current + 1) % ofType.Count : 0;
            _current[(source, type)] = index;
            pivots = new List<Pivot> { ofType.Count > 0 ? ofType[index] : null };
        }

        public Pivot GetPivotInPosition(int position, PIVOT_SOURCE source, PIVOT_TYPE type)
        {
            var ofType = Of(source, type);
            return position < ofType.Count ? ofType[position] : null;
        }

        private List<Pivot> Of(PIVOT_SOURCE source, PIVOT_TYPE type)
        {
            _pivots[source].RemoveAll(p => p == null);
            return _pivots[source].Where(p => p.IsPivotTypeActive(type)).ToList();
        }
    }

    /// <summary>
    /// The camera configuration the user opens with its button.
    /// </summary>
    public class AWSCameraConfigurator : MonoBehaviour
    {
        public bool IsActive { get; private set; }

        public void Activate()
        {
            IsActive = true;
            Debug.Log("AWSCameraConfigurator camera configuration open");
        }
    }
}

/// <summary>
/// The camera settings and behaviours of a vehicle, or the scene's defaults.
/// </summary>
public class VehicleCameraSettings : ScriptableObject
{
    public List<LogicCameraSetting> CameraSettings = new List<LogicCameraSetting>();
    public List<AbstractCameraBehaviourData> BehaviourData = new List<AbstractCameraBehaviourData>();
}
