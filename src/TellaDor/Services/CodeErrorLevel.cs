/*
 * Two severities for error codes, a warning ranking below an error.
 */
namespace TellaDor.Services
{
    public enum CodeErrorLevel
    {
        WARNING = 1,
        ERROR = 2
    }
}
