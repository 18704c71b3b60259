/*
 * Sends, for each passenger, its network id and a list of piece ids. On the wire the entry count
 * comes first as a short, then for each entry its piece count as a short, the passenger id, and
 * that many piece ids.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
    public struct PiecesPassengerData
    {
        /// <summary>
        /// The piece count is sent ahead of the ids; it must not exceed PiecesPassengerId.Count
        /// because Serialize indexes that many entries.
        /// </summary>
        public short Length;
        public NetworkInstanceId PassengerId;
        public List<NetworkInstanceId> PiecesPassengerId;
    }

    public class PiecesPassengersNetMessage : BaseNetMessage
    {
        public List<PiecesPassengerData> PiecesPassengersNetIds { get; private set; }

        public int Length;

        public PiecesPassengersNetMessage()
        {}

        public PiecesPassengersNetMessage(List<PiecesPassengerData> piecesPassenger, int length)
        {
            PiecesPassengersNetIds = piecesPassenger;
            Length = length;
        }

        public override void Deserialize(NetworkReader reader)
        {
            // The outer count is read as a short even though Length is an int, matching the
            // narrowing in Serialize.
            Length = reader.ReadInt16();

            var passengers = new PiecesPassengerData[Length];

            for (var i = 0; i < Length; i++)
            {
                var piecePassengerData = new PiecesPassengerData
                {
                    Length = reader.ReadInt16(),
                    PassengerId = reader.ReadNetworkId(),
                    PiecesPassengerId = new List<NetworkInstanceId>()
                };

                for (var j = 0; j < piecePassengerData.Length; j++)
                {
                    piecePassengerData.PiecesPassengerId.Add(reader.ReadNetworkId());
                }

                passengers[i] = piecePassengerData;
            }

            PiecesPassengersNetIds = passengers.ToList();
        }

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write((short)Length);

            // Length, not the list Count, decides how many entries are sent; two entries, the
            // first with 3 pieces and the second with none, produce count 2, then 3, id, three
            // ids, then 0, id.
            for (var i = 0; i < Length; i++)
            {
                writer.Write((short)PiecesPassengersNetIds[i].Length);
                writer.Write(PiecesPassengersNetIds[i].PassengerId);
                for (var j = 0; j < PiecesPassengersNetIds[i].Length; j++)
                {
                    writer.Write(PiecesPassengersNetIds[i].PiecesPassengerId[j]);
                }
            }
        }
    }
}
