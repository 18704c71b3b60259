// Stand-in for Sirenix.OdinInspector: the inspector attributes namespace that scripts import.
namespace Sirenix.OdinInspector
{
    [System.AttributeUsage(System.AttributeTargets.All)]
    public sealed class ShowInInspectorAttribute : System.Attribute
    {
    }
}
