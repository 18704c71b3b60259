// Stand-in for Thread Ninja: its namespace, for the files that open it.
namespace CielaSpike
{
}
