/*
 * Named integer severity levels for errors; Warning has the value 1.
 */
namespace TellaDor.Services
{
    public static class ErrorSeverity
    {
        public const int Warning = 1;
    }
}
