// Stand-in for Sirenix.OdinInspector: the inspector attributes namespace that scripts import.
namespace Sirenix.OdinInspector
{
}
