namespace TellaDor.Services
{
    /// <summary>
    /// Codes of the exercise's failures.
    /// </summary>
    public enum ExceptionCodes
    {
        EXER_012_GeneralExceptionCode = 12
    }
}
