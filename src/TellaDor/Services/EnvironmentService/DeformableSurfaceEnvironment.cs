using System;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The environment of a deformable surface: the camera that draws its deformations, and when
    /// it is ready.
    /// </summary>
    public class DeformableSurfaceEnvironment : MonoBehaviour
    {
        public Camera AdditionalCamera;

        public event Action OnDSReady;
    }
}
