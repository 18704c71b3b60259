// Stand-in for Leap Motion: the namespace the circuit line manager imports.
namespace Leap.Unity
{
}
