/*
 * Sends the chosen weather as a single 16-bit value; the parameterless constructor serves the
 * receiving side, which fills the field through Deserialize.
 */
using TellaDor.Services.EnvironmentService;
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
    public class ChangeEnvironmentWeatherNetMessage : BaseNetMessage
    {
        public EnvironmentParams.TWeather modifierType;

        public ChangeEnvironmentWeatherNetMessage()
        { }

        public ChangeEnvironmentWeatherNetMessage(EnvironmentParams.TWeather type)
        {
            modifierType = type;
        }

        public override void Deserialize(NetworkReader reader)
        {
            // Read with ReadInt16 because Serialize narrows the enum to short; both sides must
            // keep the same width.
            modifierType = (EnvironmentParams.TWeather)reader.ReadInt16();
        }

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write((short)modifierType);
        }
    }
}
