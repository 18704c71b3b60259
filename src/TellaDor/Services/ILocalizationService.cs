namespace TellaDor.Services
{
    public interface ILocalizationService : IService
    {
        /// <summary>
        /// The text of a locution key; a text with no locution is returned as it is.
        /// </summary>
        string Get(string key);

        /// <summary>
        /// Adds texts by key, replacing the texts of keys already known.
        /// </summary>
        void AddText(System.Collections.Generic.Dictionary<string, string> texts);

        /// <summary>
        /// The setting of type T for the product's country, else the default one.
        /// </summary>
        T GetSetting<T>() where T : UnityEngine.ScriptableObject;
    }
}
