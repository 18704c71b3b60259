// Stand-in for Highlighting System: the namespace the route nodes import.
namespace HighlightingSystem
{
}
