namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The environment of a debug scenario: the exercise's weather and daytime, with no modifier
    /// managers and no bridges to the scene's sky, so no modifier is ever applied.
    /// </summary>
    public class DebugEnvironmentService : EnvironmentService
    {
    }
}
