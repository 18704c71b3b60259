namespace VehicleDynamics
{
    /// <summary>
    /// The driving aids that are acting.
    /// </summary>
    public interface IAids
    {
        bool Abs { get; }

        bool Esp { get; }

        bool Asr { get; }
    }
}
