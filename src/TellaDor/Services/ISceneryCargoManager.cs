namespace TellaDor.Services
{
    /// <summary>
    /// Material unloaded so far in the mining scenery, in m³.
    /// </summary>
    public interface ISceneryCargoManager
    {
        float SandUnloadedOnGround { get; }

        float SandUnloadedOnDumper { get; }

        float RocksUnloadedOnGround { get; }

        float RocksUnloadedOnDumper { get; }

        float MaterialUnloadedOnCrusher { get; }

        void UnsubscribeToCargoOperations(UnloadZoneContainer container);

        void Unload(UnityEngine.Vector3 position, float volume, CargoType cargoType);
    }
}
