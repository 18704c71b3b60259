namespace TellaDor.Services
{
    public interface ILocalizationService : IService
    {
        /// <summary>
        /// The text of a locution key; a text with no locution is returned as it is.
        /// </summary>
        string Get(string key);
    }
}
