namespace TellaDor.Services
{
    /// <summary>
    /// Codes of a service that fails to start.
    /// </summary>
    public enum ServiceInitErrorCodes
    {
        INSTANCED_TWICE = 1
    }

    public enum CodeErrorLevel
    {
        WARNING = 1,
        ERROR = 2
    }

    /// <summary>
    /// The part of the simulator a service failure belongs to, passed as its group code.
    /// </summary>
    public static class ErrorFacility
    {
        public const int Scenario = 10;
        public const int Traffic = 11;
    }

    public static class ErrorSeverity
    {
        public const int Warning = 1;
    }
}
