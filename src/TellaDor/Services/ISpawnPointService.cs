namespace TellaDor.Services
{
    /// <summary>
    /// The places where the user vehicle can be spawned.
    /// </summary>
    public interface ISpawnPointService
    {
        void RegisterTrainingManagerSpawnPoint(global::TrainingManager.TMSpawnPoint spawnPoint);
        SpawnPointDescriptor GetSpawnPointDefault();
    }
}
