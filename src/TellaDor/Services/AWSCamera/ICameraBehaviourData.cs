/*
 * A camera behaviour that can only be read, paired with a target object and a pivot that can both
 * be set.
 */
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    public interface ICameraBehaviourData
    {
        CAMERA_BEHAVIOUR Behaviour { get; }

        GameObject Target { get; set; }

        Pivot Pivot { get; set; }
    }
}
