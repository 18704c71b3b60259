namespace TellaDor.Services
{
    /// <summary>
    /// A target range: on a pedal the travel from 0 to 1, on a gauge the gauge's units.
    /// </summary>
    public class RangeTargetValue : ITargetValue
    {
        public float MinValue;
        public float MaxValue;
    }
}
