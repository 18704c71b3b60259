namespace TellaDor.Services
{
    /// <summary>
    /// Codes of a service that fails to start.
    /// </summary>
    public enum ServiceInitErrorCodes
    {
        INSTANCED_TWICE = 1
    }
}
