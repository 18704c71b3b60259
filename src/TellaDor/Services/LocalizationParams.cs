/*
 * Declares the locale enum; localization keys and settings depend on its member order and integer
 * values.
 */
using CielaSpike;

namespace TellaDor.Services
{
    /// <summary>
    /// Parameters for Localizations
    /// </summary>
    public class LocalizationParams
    {
        public enum TLocalization
        {
            DEFAULT,
            BR,
            CL,
            ES,
            MX,
        }
    }
}
