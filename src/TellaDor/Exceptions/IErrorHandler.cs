namespace TellaDor.Exceptions
{
    /// <summary>
    /// What handles the errors of the scene's plugins and services.
    /// </summary>
    public interface IErrorHandler
    {
    }
}
