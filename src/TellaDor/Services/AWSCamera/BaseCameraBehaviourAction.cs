using HutongGames.PlayMaker;

namespace TellaDor.Services.AWSCamera
{
    /// <summary>
    /// The base of the camera's FSM actions.
    /// </summary>
    public abstract class BaseCameraBehaviourAction : FsmStateAction
    {
        /// <summary>
        /// Brings the angle within one turn either way, then within the limits.
        /// </summary>
        public static float ClampAngle(float angle, float min, float max)
        {
            if (angle < -360f)
            {
                angle += 360f;
            }
            if (angle > 360f)
            {
                angle -= 360f;
            }
            return UnityEngine.Mathf.Clamp(angle, min, max);
        }
    }
}
