/*
 * Converts several sync payloads and primitive arrays to and from the bytes of a NetworkReader or
 * NetworkWriter, with one static read method and one write method per type. Each reader must
 * consume fields in exactly the order its matching writer emits them, because the stream carries
 * no field names or tags and any mismatch shifts every later value. Struct writers delegate array
 * fields to the array helpers, which frame the elements with a 16-bit count. Nothing here holds
 * state; every call works only on the stream it is given.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;
namespace Unity
{
    // ----------------------------------------------
    // DO NOT MODIFY THIS FILE - it is auto generated
    // ----------------------------------------------

    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    public class GeneratedNetworkCode
    {
/// <summary>
/// Reads the ushort count written by _WriteArrayVector3_None, then that many Vector3 values. A null
/// array on the sending side arrives here as an empty array, never as null.
/// </summary>
public static Vector3[] _ReadArrayVector3_None(NetworkReader reader)
{
    int num = reader.ReadUInt16();
    // A zero count returns at once with a new empty array and reads nothing further from the
    // stream.
    if (num == 0)
    {
        return new Vector3[0];
    }
    Vector3[] result = new Vector3[num];
    for (int i = 0; i < num; i++)
    {
        result[i] = reader.ReadVector3();
    }
    return result;
}

/// <summary>
/// Fields are read in the same order _WriteLineChunk_CircuitLinePointsSync writes them: the packed
/// position first, then the point array.
/// </summary>
public static CircuitLinePointsSync.LineChunk _ReadLineChunk_CircuitLinePointsSync(NetworkReader reader)
{
    CircuitLinePointsSync.LineChunk instance = new CircuitLinePointsSync.LineChunk();
    // The packed uint is cast back to int, restoring the bits the writer sent, so a negative
    // position such as -1 travels as 4294967295 and comes back as -1.
    instance.chunkPosition = (int)reader.ReadPackedUInt32();
    instance.points = GeneratedNetworkCode._ReadArrayVector3_None(reader);
    return instance;
}

/// <summary>
/// Same framing as the Vector3 reader, with 4-byte floats as elements; it is the reader for both
/// _WriteArraySingle_None and WriteSingleArray.
/// </summary>
public static float[] _ReadArraySingle_None(NetworkReader reader)
{
    int num = reader.ReadUInt16();
    if (num == 0)
    {
        return new float[0];
    }
    float[] result = new float[num];
    for (int i = 0; i < num; i++)
    {
        result[i] = reader.ReadSingle();
    }
    return result;
}

/// <summary>
/// Writes a ushort element count followed by each element, so the prefix only holds counts up to
/// 65535.
/// </summary>
public static void _WriteArrayVector3_None(NetworkWriter writer, Vector3[] value)
{
    // Null is encoded as count 0, the same bytes as an empty array, so the reader cannot tell the
    // two apart.
    if (value == null)
    {
        writer.Write((ushort)0);
        return;
    }
    ushort num = (ushort)value.Length;
    writer.Write(num);
    for ( ushort j = 0; j < value.Length; j += 1)
    {
        writer.Write(value[(int)j]);
    }
}

/// <summary>
/// The position goes through WritePackedUInt32, which uses fewer bytes for small non-negative
/// values; negative positions become large uints and take the longest encoding.
/// </summary>
public static void _WriteLineChunk_CircuitLinePointsSync(NetworkWriter writer, CircuitLinePointsSync.LineChunk value)
{
    writer.WritePackedUInt32((uint)value.chunkPosition);
    GeneratedNetworkCode._WriteArrayVector3_None(writer, value.points);
}

/// <summary>
/// Output is byte-for-byte the same as WriteSingleArray, so either writer pairs with
/// _ReadArraySingle_None.
/// </summary>
public static void _WriteArraySingle_None(NetworkWriter writer, float[] value)
{
    if (value == null)
    {
        writer.Write((ushort)0);
        return;
    }
    ushort num = (ushort)value.Length;
    writer.Write(num);
    for ( ushort j = 0; j < value.Length; j += 1)
    {
        writer.Write(value[(int)j]);
    }
}

/// <summary>
/// Same format as _WriteArraySingle_None: ushort count, then each float, with null sent as count 0.
/// </summary>
public static void WriteSingleArray(NetworkWriter writer, float[] value)
{
    if (value == null)
    {
        writer.Write((ushort)0);
        return;
    }
    ushort num = (ushort)value.Length;
    writer.Write(num);
    for ( ushort i = 0; i < value.Length; i += 1)
    {
        writer.Write(value[(int)i]);
    }
}

/// <summary>
/// The payload is a single boolean, matching _WritePassengerStatus_PassengersSync.
/// </summary>
public static PassengersSync.PassengerStatus _ReadPassengerStatus_PassengersSync(NetworkReader reader)
{
    PassengersSync.PassengerStatus instance = new PassengersSync.PassengerStatus();
    instance.status = reader.ReadBoolean();
    return instance;
}

public static void _WritePassengerStatus_PassengersSync(NetworkWriter writer, PassengersSync.PassengerStatus value)
{
    writer.Write(value.status);
}

/// <summary>
/// Reads the network instance id before the two flags; _WriteSyncSiren_PoliceSirenSync writes them
/// in that same order.
/// </summary>
public static PoliceSirenSync.SyncSiren _ReadSyncSiren_PoliceSirenSync(NetworkReader reader)
{
    PoliceSirenSync.SyncSiren instance = new PoliceSirenSync.SyncSiren();
    instance.instanceId = reader.ReadNetworkId();
    instance.lightOn = reader.ReadBoolean();
    instance.side = reader.ReadBoolean();
    return instance;
}

public static void _WriteSyncSiren_PoliceSirenSync(NetworkWriter writer, PoliceSirenSync.SyncSiren value)
{
    writer.Write(value.instanceId);
    writer.Write(value.lightOn);
    writer.Write(value.side);
}

/// <summary>
/// Five floats and then one boolean, in the exact order the matching writer uses; reordering either
/// side changes which field each value lands in.
/// </summary>
public static TrafficVehicleLightSync.SyncTrafficVehicleLights _ReadSyncTrafficVehicleLights_TrafficVehicleLightSync(NetworkReader reader)
{
    TrafficVehicleLightSync.SyncTrafficVehicleLights instance = new TrafficVehicleLightSync.SyncTrafficVehicleLights();
    instance.PositionLights = reader.ReadSingle();
    instance.BrakeLights = reader.ReadSingle();
    instance.LeftBlinkerLights = reader.ReadSingle();
    instance.RightBlinkerLights = reader.ReadSingle();
    instance.EmergencyLights = reader.ReadSingle();
    instance.spotLightStatus = reader.ReadBoolean();
    return instance;
}

public static void _WriteSyncTrafficVehicleLights_TrafficVehicleLightSync(NetworkWriter writer, TrafficVehicleLightSync.SyncTrafficVehicleLights value)
{
    writer.Write(value.PositionLights);
    writer.Write(value.BrakeLights);
    writer.Write(value.LeftBlinkerLights);
    writer.Write(value.RightBlinkerLights);
    writer.Write(value.EmergencyLights);
    writer.Write(value.spotLightStatus);
}

/// <summary>
/// Nineteen floats and one Color make up the payload; this reader and
/// _WriteSyncGlass_VehicleGlassSync must list them in the same sequence.
/// </summary>
public static VehicleGlassSync.SyncGlass _ReadSyncGlass_VehicleGlassSync(NetworkReader reader)
{
    VehicleGlassSync.SyncGlass instance = new VehicleGlassSync.SyncGlass();
    instance.brokenValue = reader.ReadSingle();
    instance.mudValue = reader.ReadSingle();
    instance.rainRefractionIntensity = reader.ReadSingle();
    instance.staticRainIntensity = reader.ReadSingle();
    instance.rainDropIntensity = reader.ReadSingle();
    instance.customBrokenValue = reader.ReadSingle();
    instance.timeSpeed = reader.ReadSingle();
    instance.distortion = reader.ReadSingle();
    instance.dynamicDropsGrid = reader.ReadSingle();
    instance.dynamicDropSize = reader.ReadSingle();
    instance.vaho = reader.ReadSingle();
    instance.staticDropsGrid = reader.ReadSingle();
    instance.staticDropsSize = reader.ReadSingle();
    instance.blur = reader.ReadSingle();
    instance.speedBlur = reader.ReadSingle();
    instance.wiperRange = reader.ReadSingle();
    // The Color sits between wiperRange and wiperPosition rather than at the end, so fields on
    // either side of it must keep their positions in both methods.
    instance.mudColor = reader.ReadColor();
    instance.wiperPosition = reader.ReadSingle();
    instance.wiperIntensityForward = reader.ReadSingle();
    instance.wiperIntensityReverse = reader.ReadSingle();
    return instance;
}

public static void _WriteSyncGlass_VehicleGlassSync(NetworkWriter writer, VehicleGlassSync.SyncGlass value)
{
    writer.Write(value.brokenValue);
    writer.Write(value.mudValue);
    writer.Write(value.rainRefractionIntensity);
    writer.Write(value.staticRainIntensity);
    writer.Write(value.rainDropIntensity);
    writer.Write(value.customBrokenValue);
    writer.Write(value.timeSpeed);
    writer.Write(value.distortion);
    writer.Write(value.dynamicDropsGrid);
    writer.Write(value.dynamicDropSize);
    writer.Write(value.vaho);
    writer.Write(value.staticDropsGrid);
    writer.Write(value.staticDropsSize);
    writer.Write(value.blur);
    writer.Write(value.speedBlur);
    writer.Write(value.wiperRange);
    writer.Write(value.mudColor);
    writer.Write(value.wiperPosition);
    writer.Write(value.wiperIntensityForward);
    writer.Write(value.wiperIntensityReverse);
}

/// <summary>
/// The instance id comes first, then fourteen booleans in a fixed order that must match
/// _WriteSyncLights_VehicleLightsSync.
/// </summary>
public static VehicleLightsSync.SyncLights _ReadSyncLights_VehicleLightsSync(NetworkReader reader)
{
    VehicleLightsSync.SyncLights instance = new VehicleLightsSync.SyncLights();
    instance.instanceId = reader.ReadNetworkId();
    instance.PositionLights = reader.ReadBoolean();
    instance.BeamLights = reader.ReadBoolean();
    instance.FullBeamLights = reader.ReadBoolean();
    instance.RearFogLights = reader.ReadBoolean();
    instance.FrontFogLights = reader.ReadBoolean();
    instance.LeftBlinkerLights = reader.ReadBoolean();
    instance.RightBlinkerLights = reader.ReadBoolean();
    instance.RearGearLights = reader.ReadBoolean();
    instance.BrakeLights = reader.ReadBoolean();
    instance.RearEmergencyLights = reader.ReadBoolean();
    instance.RotatingLights = reader.ReadBoolean();
    instance.WarningLights = reader.ReadBoolean();
    instance.FrontWorkLights = reader.ReadBoolean();
    instance.BackWorkLights = reader.ReadBoolean();
    return instance;
}

public static void _WriteSyncLights_VehicleLightsSync(NetworkWriter writer, VehicleLightsSync.SyncLights value)
{
    writer.Write(value.instanceId);
    writer.Write(value.PositionLights);
    writer.Write(value.BeamLights);
    writer.Write(value.FullBeamLights);
    writer.Write(value.RearFogLights);
    writer.Write(value.FrontFogLights);
    writer.Write(value.LeftBlinkerLights);
    writer.Write(value.RightBlinkerLights);
    writer.Write(value.RearGearLights);
    writer.Write(value.BrakeLights);
    writer.Write(value.RearEmergencyLights);
    writer.Write(value.RotatingLights);
    writer.Write(value.WarningLights);
    writer.Write(value.FrontWorkLights);
    writer.Write(value.BackWorkLights);
}

/// <summary>
/// Reads a ushort count followed by that many booleans, returning an empty array when the count is
/// zero.
/// </summary>
public static bool[] _ReadArrayBoolean_None(NetworkReader reader)
{
    int num = reader.ReadUInt16();
    if (num == 0)
    {
        return new bool[0];
    }
    bool[] result = new bool[num];
    for (int i = 0; i < num; i++)
    {
        result[i] = reader.ReadBoolean();
    }
    return result;
}

/// <summary>
/// Writes the boolean array with a ushort count prefix; null is written as count 0 and is read back
/// as an empty array.
/// </summary>
public static void _WriteArrayBoolean_None(NetworkWriter writer, bool[] value)
{
    if (value == null)
    {
        writer.Write((ushort)0);
        return;
    }
    ushort num = (ushort)value.Length;
    writer.Write(num);
    for ( ushort j = 0; j < value.Length; j += 1)
    {
        writer.Write(value[(int)j]);
    }
}

/// <summary>
/// Produces the same bytes as _WriteArrayBoolean_None, so _ReadArrayBoolean_None decodes either.
/// </summary>
public static void WriteBooleanArray(NetworkWriter writer, bool[] value)
{
    if (value == null)
    {
        writer.Write((ushort)0);
        return;
    }
    ushort num = (ushort)value.Length;
    writer.Write(num);
    for ( ushort i = 0; i < value.Length; i += 1)
    {
        writer.Write(value[(int)i]);
    }
}

/// <summary>
/// Starts from default(VehicleWiperSync.WiperStatus) and fills in the three fields in the same
/// order the writer sends them.
/// </summary>
public static VehicleWiperSync.WiperStatus _ReadWiperStatus_VehicleWiperSync(NetworkReader reader)
{
    VehicleWiperSync.WiperStatus result = default(VehicleWiperSync.WiperStatus);
    result.speed = reader.ReadSingle();
    result.normalizedTime = reader.ReadSingle();
    // The hash is sent as a packed uint and cast back to int, so negative hashes keep their value
    // after the round trip.
    result.stateNameHash = (int)reader.ReadPackedUInt32();
    return result;
}

public static void _WriteWiperStatus_VehicleWiperSync(NetworkWriter writer, VehicleWiperSync.WiperStatus value)
{
    writer.Write(value.speed);
    writer.Write(value.normalizedTime);
    writer.WritePackedUInt32((uint)value.stateNameHash);
}

/// <summary>
/// Same wire layout as the VehicleWiperSync wiper status: two floats, then a packed state hash.
/// </summary>
public static WipersSync.WiperStatus _ReadWiperStatus_WipersSync(NetworkReader reader)
{
    WipersSync.WiperStatus result = default(WipersSync.WiperStatus);
    result.speed = reader.ReadSingle();
    result.normalizedTime = reader.ReadSingle();
    result.stateNameHash = (int)reader.ReadPackedUInt32();
    return result;
}

/// <summary>
/// Casting the int hash to uint keeps its bits, which the reader's int cast turns back into the
/// original value.
/// </summary>
public static void _WriteWiperStatus_WipersSync(NetworkWriter writer, WipersSync.WiperStatus value)
{
    writer.Write(value.speed);
    writer.Write(value.normalizedTime);
    writer.WritePackedUInt32((uint)value.stateNameHash);
}
    }
}
