/*
 * A daytime modifier holding an hour for each daytime. The dictionary starts empty and is filled
 * by whoever holds the modifier.
 */
using System.Collections.Generic;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The hour of each daytime.
    /// </summary>
    public class DaytimeModifier : ModifierEnvironment
    {
        public class Daytime
        {
            public float DaytimeHour;
        }

        public DaytimeModifier() : base(EnvironmentParams.TModifiers.DAYTIME)
        {
        }

        public Dictionary<EnvironmentParams.TDaytime, Daytime> Dictionary { get; } = new Dictionary<EnvironmentParams.TDaytime, Daytime>();
    }
}
