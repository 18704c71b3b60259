// Stand-in for Sirenix.Serialization: the serialization namespace that scripts import; nothing in it is called.
namespace Sirenix.Serialization
{
}
