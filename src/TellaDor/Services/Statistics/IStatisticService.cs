namespace TellaDor.Services.Statistics
{
    /// <summary>
    /// Gathers the exercise statistics and hands them to the context at exercise end.
    /// </summary>
    public interface IStatisticService : ISceneService
    {
    }
}
