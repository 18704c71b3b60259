namespace Res.Services
{
    /// <summary>
    /// The group codes a service fails with.
    /// </summary>
    public static class ServiceFailedEnum
    {
        public const int UNEXPECTED_FAIL = 1;
    }
}
