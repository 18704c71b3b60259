/*
 * Carries a snapshot of the environment: daytime, weather, its intensity, wind direction and wind
 * intensity, plus an on/off state for each modifier event. Each enum goes on the wire as a 16-bit
 * value, followed by a 16-bit pair count and then each modifier as a short key and a bool.
 * Serialize and Deserialize must keep exactly this order.
 */
using System.Collections.Generic;
using TellaDor.Services.EnvironmentService;
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
    public class EnvironmentConfigurationNetMessage : BaseNetMessage
    {
        public EnvironmentParams.TDaytime Daytime { get; private set; }
        public EnvironmentParams.TWeather Weather { get; private set; }
        public EnvironmentParams.TIntensity Intensity { get; private set; }
        public EnvironmentParams.TDirection DirectionWind { get; private set; }
        public EnvironmentParams.TIntensity IntensityWind { get; private set; }
        /// <summary>
        /// Initialised here and again in the parameterless constructor, so a receiver always has an
        /// empty dictionary ready for Deserialize to fill.
        /// </summary>
        public Dictionary<EnvironmentParams.TModifier, bool> CurrentModifierEventsState { get; } =
            new Dictionary<EnvironmentParams.TModifier, bool>();

        public EnvironmentConfigurationNetMessage()
        {
            CurrentModifierEventsState = new Dictionary<EnvironmentParams.TModifier, bool>();
        }

        public EnvironmentConfigurationNetMessage(IEnvironmentConfiguration environmentConfig)
        {
            Daytime = environmentConfig.CurrentDaytime;
            Weather = environmentConfig.CurrentWeather;
            Intensity = environmentConfig.CurrentIntensity;
            DirectionWind = environmentConfig.CurrentDirectionWind;
            IntensityWind = environmentConfig.CurrentIntensityWind;
            // Keeps a reference to the configuration's own dictionary rather than a copy, so its
            // contents at send time are what gets serialized.
            CurrentModifierEventsState = environmentConfig.CurrentModifierEventsState;
        }

        public override void Deserialize(NetworkReader reader)
        {
            Daytime = (EnvironmentParams.TDaytime)reader.ReadInt16();
            Weather = (EnvironmentParams.TWeather)reader.ReadInt16();
            Intensity = (EnvironmentParams.TIntensity)reader.ReadInt16();
            DirectionWind = (EnvironmentParams.TDirection)reader.ReadInt16();
            IntensityWind = (EnvironmentParams.TIntensity)reader.ReadInt16();
            // Cleared first so a reused message holds only the pairs just read; Add throws
            // ArgumentException if the stream repeats a key.
            CurrentModifierEventsState.Clear();
            short lengthCModifier = reader.ReadInt16();
            for (int i = 0; i < lengthCModifier; ++i)
            {
                CurrentModifierEventsState.Add((EnvironmentParams.TModifier)reader.ReadInt16(), reader.ReadBoolean());
            }
        }

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write((short)Daytime);
            writer.Write((short)Weather);
            writer.Write((short)Intensity);
            writer.Write((short)DirectionWind);
            writer.Write((short)IntensityWind);
            // The count is narrowed to short, so the reader sees the same count only while there
            // are at most 32767 modifiers.
            writer.Write((short)CurrentModifierEventsState.Count);
            foreach (var pair in CurrentModifierEventsState)
            {
                writer.Write((short)pair.Key);
                writer.Write(pair.Value);
            }
        }
    }
}
