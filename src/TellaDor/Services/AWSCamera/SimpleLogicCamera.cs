using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    /// <summary>
    /// A logic camera with one camera and no pivots or driver effects, as the editor uses it.
    /// </summary>
    public class SimpleLogicCamera : LogicCamera
    {
    }

    /// <summary>
    /// The editor camera's free flight component.
    /// </summary>
    public class FlyCamera : MonoBehaviour
    {
    }

    /// <summary>
    /// The editor camera's map view component.
    /// </summary>
    public class OrthoCamera : MonoBehaviour
    {
    }
}
