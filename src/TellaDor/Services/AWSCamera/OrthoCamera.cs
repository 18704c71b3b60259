using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    /// <summary>
    /// The editor camera's map view component.
    /// </summary>
    public class OrthoCamera : MonoBehaviour
    {
    }
}
