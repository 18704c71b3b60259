using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    /// <summary>
    /// The camera configuration the user opens with its button.
    /// </summary>
    public class AWSCameraConfigurator : MonoBehaviour
    {
        public bool IsActive { get; private set; }

        public void Activate()
        {
            IsActive = true;
            Debug.Log("AWSCameraConfigurator camera configuration open");
        }
    }
}
