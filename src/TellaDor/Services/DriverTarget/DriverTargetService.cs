namespace TellaDor.Services
{
    public delegate void TargetChange(DriverTargetService.TargetKey targetType, ITargetValue targetValue);

    /// <summary>
    /// The driver's targets of the exercise (a pedal or gauge range to keep to), told to whoever
    /// shows them when one changes.
    /// </summary>
    public interface IDriverTargetService
    {
        event TargetChange OnTargetChange;
    }

    public interface ITargetValue
    {
    }

    /// <summary>
    /// A target range: on a pedal the travel from 0 to 1, on a gauge the gauge's units.
    /// </summary>
    public class RangeTargetValue : ITargetValue
    {
        public float MinValue;
        public float MaxValue;
    }

    public class DriverTargetService : IDriverTargetService
    {
        public enum TargetKey
        {
            Accelerator,
            Brake,
            Clutch,
            Speedometer,
            Tachometer
        }

        public event TargetChange OnTargetChange;
    }
}
