/*
 * Behaviour data whose constructor presets the smooth-follow behaviour and the external pivot
 * type.
 */
namespace TellaDor.Services.AWSCamera
{
    public class FollowTransformBehaviourData : AbstractCameraBehaviourData
    {
        public FollowTransformBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.SMOOTH_FOLLOW;
            pivotType = PIVOT_TYPE.EXTERNAL;
        }
    }
}
