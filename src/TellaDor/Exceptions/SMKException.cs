using System;

namespace TellaDor.Exceptions
{
    public class SMKException : Exception
    {
        public SMKException(int module, int code, string message)
            : base(string.Format("[{0}:{1}] {2}", module, code, message))
        {
            Module = module;
            Code = code;
        }

        public int Module { get; private set; }

        public int Code { get; private set; }

        public enum SMKExceptionCodes
        {
            MISSING_BUNDLE = 1
        }
    }

    public static class ModuleErrors
    {
        public const int SERVICE = 1;
    }

    public static class ServiceId
    {
        public const int SmkService = 1;
    }

    public static class SmkErrors
    {
        public static class CommonErrorCodes
        {
            public const int ServiceInitializedTwice = 1;
        }

        public static class SceneryErrors
        {
            public const int BusReadError = 100;
        }
    }
}
