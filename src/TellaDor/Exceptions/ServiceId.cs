/*
 * Service identifiers; SmkService is 1, the same number as ModuleErrors.SERVICE.
 */
namespace TellaDor.Exceptions
{
    public static class ServiceId
    {
        public const int SmkService = 1;
    }
}
