// Stand-in for FullSerializer: the namespace the route data imports.
namespace FullSerializer
{
}
