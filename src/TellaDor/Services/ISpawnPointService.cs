namespace TellaDor.Services
{
    /// <summary>
    /// The places where the user vehicle can be spawned.
    /// </summary>
    public interface ISpawnPointService
    {
        void RegisterTrainingManagerSpawnPoint(global::TrainingManager.TMSpawnPoint spawnPoint);
        SpawnPointDescriptor GetSpawnPointDefault();
        SpawnPointDescriptor CurrentSpawnPoint { get; }
        SpawnPointDescriptor NextSpawnPoint();
        SpawnPointDescriptor GetSpawnPointByIndex(int index);
        SpawnPointDescriptor NearestSpawnPoint(UnityEngine.Transform transform);
    }
}
