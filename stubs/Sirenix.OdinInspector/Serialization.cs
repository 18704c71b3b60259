// Stand-in for Sirenix.Serialization: the serialization namespace that scripts import.
namespace Sirenix.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
    public sealed class OdinSerializeAttribute : System.Attribute
    {
    }
}
