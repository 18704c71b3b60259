using System;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The parts of the scene's environment the other systems reach.
    /// </summary>
    public interface IEnvironmentComponents
    {
        DeformableSurfaceEnvironment DeformableSurfaceEnvironment { get; }
    }

    public class EnvironmentComponents : IEnvironmentComponents
    {
        public DeformableSurfaceEnvironment DeformableSurfaceEnvironment => UnityEngine.Object.FindObjectOfType<DeformableSurfaceEnvironment>();
    }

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
