// Stand-in for the pallet and dynamic-object package: the namespaces of its safety and services parts that the pallet step imports.
namespace Tellador.DynamicObject.Safety
{
}

namespace Tellador.DynamicObject.Services
{
}
