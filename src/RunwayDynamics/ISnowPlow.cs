namespace RunwayDynamics
{
    public interface ISnowPlow
    {
        /// <summary>
        /// Snow cleared so far, in m³.
        /// </summary>
        float SnowVolumeAccumulated { get; }
    }
}
