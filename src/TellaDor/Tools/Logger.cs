namespace TellaDor.Tools
{
    /// <summary>
    /// The program's log, which scripts name under their own alias.
    /// </summary>
    public static class Logger
    {
    }
}
