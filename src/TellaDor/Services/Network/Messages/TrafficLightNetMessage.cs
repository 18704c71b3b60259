/*
 * Carries one traffic light's state: its id, which light is on, a timer and rotX, all as 32-bit
 * ints in that order. The empty constructor serves the receiver.
 */
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
    public class TrafficLightNetMessage : BaseNetMessage
    {
        public TSTrafficLight.LightType lightOn;
        public int trafficLightId;
        public int timer;
        public int rotX;

        public TrafficLightNetMessage()
        { }

        public TrafficLightNetMessage(int id, TSTrafficLight.LightType lightOn, int timer, int rotX)
        {
            this.lightOn = lightOn;
            trafficLightId = id;
            this.timer = timer;
            this.rotX = rotX;
        }

        public override void Deserialize(NetworkReader reader)
        {
            trafficLightId = reader.ReadInt32();
            // LightType is cast straight from the int, so both sides must share the same
            // TSTrafficLight.LightType values.
            lightOn = (TSTrafficLight.LightType) reader.ReadInt32();
            timer = reader.ReadInt32();
            rotX = reader.ReadInt32();
        }

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(trafficLightId);
            writer.Write((int) lightOn);
            writer.Write(timer);
            writer.Write(rotX);
        }
    }
}
