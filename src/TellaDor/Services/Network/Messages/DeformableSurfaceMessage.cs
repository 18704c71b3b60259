/*
 * Switches the deformable surface on or off together with a snow thickness mode, sent as a bool
 * followed by the mode as an int.
 */
using TellaDor.Services.EnvironmentService;
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
    public class DeformableSurfaceMessage : BaseNetMessage
    {
        public bool value;
        public ThicknessSnowMode thicknessSnowMode;
        public DeformableSurfaceMessage()
        { }

        public DeformableSurfaceMessage(bool enable, ThicknessSnowMode thickness)
        {
            value = enable;
            thicknessSnowMode = thickness;
        }

        public override void Deserialize(NetworkReader reader)
        {
            value = reader.ReadBoolean();
            // The int is cast straight back to the enum, so both sides must share the same
            // ThicknessSnowMode values.
            thicknessSnowMode = (ThicknessSnowMode) reader.ReadInt32();
        }

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(value);
            writer.Write((int) thicknessSnowMode);
        }
    }
}
