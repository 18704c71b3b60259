/*
 * Holds two nested enums: the scenery kinds, circuit and urban, and four localization codes.
 */
namespace TellaDor.Services.SceneryService
{
    public class SceneryParams
    {
        public enum TScenery
        {
            CIRCUIT,
            URBAN
        }

        public enum TLocalization
        {
            BR,
            CL,
            ES,
            MX
        }
    }
}
