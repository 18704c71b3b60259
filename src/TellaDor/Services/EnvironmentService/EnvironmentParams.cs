namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The values an environment is made of; the exercise parameters name them as written here.
    /// </summary>
    public class EnvironmentParams
    {
        public enum TDaytime
        {
            DAWN,
            DAY,
            DUSK,
            NIGHT
        }

        public enum TWeather
        {
            SUNNY,
            CLOUDY,
            RAINY,
            ICY,
            HAIL,
            SNOW
        }

        public enum TIntensity
        {
            NONE,
            LOW,
            MODERATE,
            HIGH
        }

        /// <summary>
        /// The kinds of vegetation a country's sceneries grow.
        /// </summary>
        public enum TVegetation
        {
            TEMPERATE,
            MEDITERRANEAN,
            TROPICAL,
            ARID
        }

        public enum TDirection
        {
            NORTH,
            EAST,
            SOUTH,
            WEST
        }

        /// <summary>
        /// The events the instructor switches on and off over the weather.
        /// </summary>
        public enum TModifier
        {
            AQUAPLANING,
            DEGRADED_ASPHALT,
            FOG,
            OIL,
            ICY_ADHERENCE
        }

        /// <summary>
        /// One per modifier manager; NONE stays last.
        /// </summary>
        public enum TModifiers
        {
            SUNNY,
            CLOUDY,
            AQUAPLANING,
            DEGRADED_ASPHALT,
            FOG,
            HAIL,
            ICY,
            OIL,
            RAINY,
            SNOW,
            WIND,
            DAYTIME,
            ICY_ADHERENCE,
            NONE
        }
    }
}
