using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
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
}
