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

    /// <summary>
    /// The parts of the program an error comes from.
    /// </summary>
    public static class SMKErrorCategory
    {
        public const int Core = 1;
        public const int Services = 2;
    }

    /// <summary>
    /// The steps of a service an error happens in.
    /// </summary>
    public static class SubServices
    {
        public const int Initialization = 1;
        public const int Exercise = 2;
        public const int Camera = 3;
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
