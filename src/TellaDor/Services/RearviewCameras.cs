using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Marks a rear-view mirror's camera.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class RearviewCameras : MonoBehaviour
    {
    }
}
