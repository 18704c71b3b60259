/*
 * The constructor is private, so the six static fields are the only TelemetryIds; with no Equals
 * override they compare by reference, so each id is one shared object.
 */
namespace TellaDor.Services.Telemetry
{
    /// <summary>
    /// A telemetry value, by the header of its column in a telemetry file.
    /// </summary>
    public class TelemetryId
    {
        public static readonly TelemetryId Velocity = new TelemetryId("Velocity");
        public static readonly TelemetryId RPM = new TelemetryId("RPM");
        public static readonly TelemetryId GearShift = new TelemetryId("GearShift");
        public static readonly TelemetryId AutomaticGear = new TelemetryId("AutomaticGear");
        public static readonly TelemetryId Retarder = new TelemetryId("Retarder");
        public static readonly TelemetryId InclinometerGrade = new TelemetryId("InclinometerGrade");

        public string Header { get; private set; }

        /// <summary>
        /// Private, so a new id is added only as another static field here.
        /// </summary>
        private TelemetryId(string header)
        {
            Header = header;
        }
    }
}
