/*
 * Carries an amount of cargo and its CargoType, written as a float and then the type as an int;
 * Deserialize reads them back in the same order, so the two methods must change together.
 */
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
    public class UnloadCargoNetMessage : BaseNetMessage
    {
        public float addedCargo;
        public CargoType cargoType;

        public UnloadCargoNetMessage()
        {}

        public UnloadCargoNetMessage(float addedCargo, CargoType cargoType)
        {
            this.addedCargo = addedCargo;
            this.cargoType = cargoType;
        }

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(addedCargo);
            writer.Write((int)cargoType);
        }

        public override void Deserialize(NetworkReader reader)
        {
            addedCargo = reader.ReadSingle();
            cargoType = (CargoType)reader.ReadInt32();
        }
    }
}
