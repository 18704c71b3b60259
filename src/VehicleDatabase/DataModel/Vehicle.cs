/*
 * A stored record with an id, name and values, adding no members of its own.
 */
using VehicleBuilder;

namespace VehicleDatabase.DataModel
{
    public class Vehicle : ItemWithVariables
    {
    }
}
