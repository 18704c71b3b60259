/*
 * Kinds of asset in RouteCreator, numbered 0 to 3 in declared order.
 */
namespace RouteCreator
{
    public enum AssetType
    {
        vehicle,
        pedrestrian,
        ball,
        logsimVehicle
    }
}
