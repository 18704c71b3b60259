/// <summary>
/// The ids of the input actions that the instructor's panel sends.
/// </summary>
public static class RewiredActions
{
    public const int TrafficNone = 140;
    public const int TrafficLow = 141;
    public const int TrafficModerate = 142;
    public const int TrafficHigh = 143;
}
