/*
 * Searches the scene on every read of the property, giving null when none exists.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class EnvironmentComponents : IEnvironmentComponents
    {
        public DeformableSurfaceEnvironment DeformableSurfaceEnvironment => UnityEngine.Object.FindObjectOfType<DeformableSurfaceEnvironment>();
    }
}
