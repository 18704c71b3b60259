namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The environment of a Training Manager exercise, from the weather and daytime the exercise
    /// file gives as its parameters.
    /// </summary>
    public class TMEnvironmentService : EnvironmentService
    {
    }
}
