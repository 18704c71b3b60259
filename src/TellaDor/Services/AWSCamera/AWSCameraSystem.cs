/*
 * Builds logic cameras as new GameObjects, then changes their pivot, behaviour and render setting
 * in place. Every method except CreateCamera casts the ILogicCamera back to LogicCamera, so it
 * expects cameras made by CreateCamera. CreateCamera ends by calling ChangeRenderMode, so a new
 * camera already holds its setting and field of view.
 */
using Perception;
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    /// <summary>
    /// Creates logic cameras and places them on pivots with the pivot type's offsets.
    /// </summary>
    public class AWSCameraSystem : IAWSCameraSystem
    {
        public ILogicCamera CreateCamera(LogicCameraSetting setting, CamParams camParams)
        {
            var camera = new GameObject("LogicCamera " + setting.CameraType).AddComponent<LogicCamera>();
            // One child Camera is made per screen; with Screens at zero or below none is created,
            // and the field-of-view loop later finds nothing.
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
            // When the pivot has no info for this type, the camera sits at the pivot's origin with
            // no rotation.
            PivotTypeIsUsed info = pivot.GetPivotTypeInfo(type);
            // Passing false for worldPositionStays makes the offsets below local to the pivot.
            logicCamera.transform.SetParent(pivot.transform, false);
            logicCamera.transform.localPosition = info == null ? Vector3.zero : info.PositionOffset;
            logicCamera.transform.localRotation = Quaternion.Euler(info == null ? Vector3.zero : info.RotationOffset);
            logicCamera.Pivot = pivot;
            logicCamera.State = PivotTypeExtensions.Convert(type);
            Debug.Log($"Camera {logicCamera.name}: {type} view from pivot {pivot.Id}");
        }

        /// <summary>
        /// Only the behaviour value is taken; the data's Target and Pivot are not read here.
        /// </summary>
        public void ChangeBehaviour(ILogicCamera camera, ICameraBehaviourData data)
        {
            ((LogicCamera)camera).Behaviour = data.Behaviour;
        }

        public void ChangeRenderMode(ILogicCamera camera, LogicCameraSetting setting)
        {
            var logicCamera = (LogicCamera)camera;
            logicCamera.Setting = setting;
            // Passing true also reaches screens on inactive objects, so every screen gets the new
            // field of view.
            foreach (var screen in logicCamera.GetComponentsInChildren<Camera>(true))
            {
                screen.fieldOfView = setting.fieldOfView;
            }
        }

        /// <summary>
        /// Places the camera on the pivot again with another behaviour and, when given, another setting.
        /// </summary>
        public void ApplyUsing(ILogicCamera camera, Pivot pivot, CAMERA_BEHAVIOUR behaviour, GameObject target, LogicCameraSetting setting)
        {
            var logicCamera = (LogicCamera)camera;
            logicCamera.Behaviour = behaviour;
            logicCamera.Pivot = pivot;
            // A null setting keeps the camera's current setting.
            if (setting != null)
            {
                ChangeRenderMode(logicCamera, setting);
            }
            Debug.Log($"Camera {logicCamera.name}: {behaviour} on {target.name} with {logicCamera.Setting}");
        }
    }
}
