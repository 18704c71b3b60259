/*
 * A contract for creating logic cameras and then changing their pivot, behaviour or render
 * setting, or several at once through ApplyUsing; AWSCameraSystem's implementation casts each
 * camera to LogicCamera.
 */
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    public interface IAWSCameraSystem
    {
        ILogicCamera CreateCamera(LogicCameraSetting setting, CamParams camParams);

        void ChangePivot(ILogicCamera camera, Pivot pivot, PIVOT_TYPE type);

        void ChangeBehaviour(ILogicCamera camera, ICameraBehaviourData data);

        void ChangeRenderMode(ILogicCamera camera, LogicCameraSetting setting);

        void ApplyUsing(ILogicCamera camera, Pivot pivot, CAMERA_BEHAVIOUR behaviour, GameObject target, LogicCameraSetting setting);
    }
}
