/*
 * Sets up a motor vehicle on the receiver from its network instance id, the id of its graphic
 * object, a menu key and a list of breakdown ids. The list is preceded by its count, and each
 * breakdown goes out as a 32-bit int. Deserialize always builds a fresh list from the array it
 * reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Networking;
using VehicleDynamics.Breakdown;

namespace TellaDor.Services.Network.Messages
{
    public class MotorVehicleInitNetMessage : BaseNetMessage
    {
        public NetworkInstanceId InstanceId { get; private set; }
        public NetworkInstanceId InstanceGraphicId { get; private set; }
        public string MenuKey { get; private set; }
        public List<Id> VehicleBreakdownsList;
        public int Length;

        public MotorVehicleInitNetMessage()
        { }

        public MotorVehicleInitNetMessage(NetworkInstanceId instanceId, NetworkInstanceId netGraphicId, string menuKey, int length, List<Id> vehicleBreakdowns)
        {
            InstanceId = instanceId;
            InstanceGraphicId = netGraphicId;
            MenuKey = menuKey;
            VehicleBreakdownsList = vehicleBreakdowns;
            Length = length;
        }

        public override void Deserialize(NetworkReader reader)
        {
            InstanceId = reader.ReadNetworkId();
            InstanceGraphicId = reader.ReadNetworkId();
            MenuKey = reader.ReadString();
            Length = reader.ReadInt32();

            long remainingBytes = (long)reader.Length - reader.Position;
            // Each breakdown takes four bytes, so with 12 bytes left a Length of 4 or more, or any
            // negative Length, throws before any array is allocated.
            if (Length < 0 || Length > remainingBytes / sizeof(int))
            {
                throw new IndexOutOfRangeException("MotorVehicleInitNetMessage: breakdown count out of range " + Length);
            }

            Id[] breakdowns = new Id[Length];

            for (int i = 0; i < Length; i++)
            {
                breakdowns[i] = (Id)reader.ReadInt32();
            }

            VehicleBreakdownsList = breakdowns.ToList();
        }

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(InstanceId);
            writer.Write(InstanceGraphicId);
            writer.Write(MenuKey);
            writer.Write(Length);

            // Length, not the list's Count, decides how many entries go out, so the list must hold
            // at least Length items.
            for(int i = 0; i < Length; i++)
            {
                writer.Write((int)VehicleBreakdownsList[i]);
            }
        }
    }
}
