namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The parts of the scene's environment the other systems reach.
    /// </summary>
    public interface IEnvironmentComponents
    {
        DeformableSurfaceEnvironment DeformableSurfaceEnvironment { get; }
    }
}
