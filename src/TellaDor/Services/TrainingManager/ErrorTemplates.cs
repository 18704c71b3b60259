namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// The locution of each error the validation of an exercise gives.
    /// </summary>
    public static class ErrorTemplates
    {
        public static string GetErrorMessage(int errorId)
        {
            return "tm_error_" + errorId;
        }
    }
}
