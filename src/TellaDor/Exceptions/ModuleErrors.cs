/*
 * Module number constants for SMKException's module argument; SERVICE is module 1.
 */
namespace TellaDor.Exceptions
{
    public static class ModuleErrors
    {
        public const int SERVICE = 1;
    }
}
