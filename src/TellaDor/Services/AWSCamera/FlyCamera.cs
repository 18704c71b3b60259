using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    /// <summary>
    /// The editor camera's free flight component.
    /// </summary>
    public class FlyCamera : MonoBehaviour
    {
    }
}
