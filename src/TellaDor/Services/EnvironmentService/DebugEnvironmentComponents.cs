namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// A debug environment has no deformable surface.
    /// </summary>
    public class DebugEnvironmentComponents : IEnvironmentComponents
    {
        public DeformableSurfaceEnvironment DeformableSurfaceEnvironment => null;
    }
}
