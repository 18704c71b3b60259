// Stand-in for UIWidgets: the namespace the circuit line panel imports.
namespace UIWidgets
{
}
