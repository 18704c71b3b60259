// Stand-in for UnityEngine: Camera, a component that keeps the state set on it.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
    }
}
