namespace TellaDor.AppliedProperties
{
    public interface IDragForce
    {
        /// <summary>
        /// Speed of the wind acting on the vehicle, in m/s.
        /// </summary>
        float WindSpeed { get; }
    }
}
