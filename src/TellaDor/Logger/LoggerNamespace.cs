namespace TellaDor.Logger
{
    /// <summary>
    /// The log's namespace, which the editor camera service opens.
    /// </summary>
    internal static class LoggerNamespace
    {
    }
}
