/*
 * Error code constants grouped by area for SMKException's code: common codes start at 1 and
 * scenery codes at 100.
 */
namespace TellaDor.Exceptions
{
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
