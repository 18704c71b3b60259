/*
 * A Unity ScriptableObject asset type that declares no fields or methods itself.
 */
using UnityEngine;

namespace VehicleBuilder
{
    public class CustomServicesDefinition : ScriptableObject
    {
    }
}
