namespace TellaDor.Services
{
    /// <summary>
    /// The part of the simulator a service failure belongs to, passed as its group code.
    /// </summary>
    public static class ErrorFacility
    {
        public const int Scenario = 10;
        public const int Traffic = 11;
    }
}
