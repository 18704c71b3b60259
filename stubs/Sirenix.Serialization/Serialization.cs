// Stand-in for Odin Serializer: its namespace, which the vehicle database's collections import.
namespace Sirenix.Serialization
{
}
