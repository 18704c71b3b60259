using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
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
}
