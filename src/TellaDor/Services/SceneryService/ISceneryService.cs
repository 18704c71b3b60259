namespace TellaDor.Services.SceneryService
{
    /// <summary>
    /// The scenery's settings, each chosen for the exercise's scenery and country.
    /// </summary>
    public interface ISceneryService : ISceneService
    {
    }
}
