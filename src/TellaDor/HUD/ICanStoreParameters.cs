namespace TellaDor.HUD
{
    /// <summary>
    /// A component that keeps the parameter values its widgets choose, by key.
    /// </summary>
    public interface ICanStoreParameters
    {
        /// <summary>
        /// The stored value, or null when the key has none.
        /// </summary>
        string GetParameter(string key);

        void StoreParameter(string key, string value);
    }
}
