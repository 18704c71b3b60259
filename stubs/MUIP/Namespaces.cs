// Stand-in for the Modern UI Pack: the namespace of its widgets that the charge position panel imports.
namespace Michsky.MUIP
{
}
