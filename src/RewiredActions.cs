using TellaDor.Services.AWSCamera;
using TellaDor.Services.EnvironmentService;

/// <summary>
/// The input actions a behaviour's action id is chosen from; here the ids of those that the
/// instructor's panel sends, the environment's, the user behaviour's, the breakdowns', the bus passengers', the traffic events' and the obstacle
/// distances' one per value of their choice, from the first id of the kind on.
/// </summary>
public static class RewiredActions
{
    public const int TrafficNone = 140;
    public const int TrafficLow = 141;
    public const int TrafficModerate = 142;
    public const int TrafficHigh = 143;
    public const int Weather = 150;
    public const int Daytime = 160;
    public const int Intensity = 170;
    public const int Breathalyzer = 180;
    public const int Tiredness = 190;
    public const int Restore = 198;
    public const int Breakdown = 200;
    public const int Passengers = 211;
    public const int ReleasePassengersRequests = Passengers + 4;
    public const int TrafficEvent = 220;
    public const int ObstacleDistance = 235;

    /// <summary>
    /// The obstacle distances the instructor chooses from, with their metres.
    /// </summary>
    public static readonly (string Name, float Metres)[] ObstacleDistances = { ("Easy", 100f), ("Difficult", 50f), ("Immediate", 30f) };

    public static int Of(EnvironmentParams.TWeather weather) => Weather + (int)weather;

    public static int Of(EnvironmentParams.TDaytime daytime) => Daytime + (int)daytime;

    public static int Of(EnvironmentParams.TIntensity intensity) => Intensity + (int)intensity;

    public static int Of(BreathalyzerLevel level) => Breathalyzer + (int)level;

    public static int Of(TirednessLevel level) => Tiredness + (int)level;

    public static int Of(VehicleDynamics.Breakdown.Id breakdown) => Breakdown + (int)breakdown;

    /// <summary>
    /// A traffic event's action (Pedestrian, TrafficJam); its restore is the restore of all events.
    /// </summary>
    public static int Of(TellaDor.PlayMaker.Actions.TrafficEventAction.Kind trafficEvent) =>
        trafficEvent == TellaDor.PlayMaker.Actions.TrafficEventAction.Kind.Restore ? Restore : TrafficEvent + (int)trafficEvent;

    /// <summary>
    /// A bus passenger's stop request (StopRequestCommon) and boarding request (UploadRequestCommon).
    /// </summary>
    public static int StopRequest(TellaDor.Services.Passengers.PassengerType type) => Passengers + (int)type;

    public static int UploadRequest(TellaDor.Services.Passengers.PassengerType type) => Passengers + 2 + (int)type;

    /// <summary>
    /// An environment action's name: its kind and value (WeatherRainy, DaytimeNight, IntensityHigh).
    /// </summary>
    public static string Name(string kind, object value)
    {
        string name = value.ToString();
        return kind + name.Substring(0, 1) + name.Substring(1).ToLowerInvariant();
    }
}
