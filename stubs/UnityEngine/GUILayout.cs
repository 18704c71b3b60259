// Stand-in for UnityEngine: the immediate-mode layout class, which the console draws nothing with.
namespace UnityEngine
{
    public static class GUILayout
    {
    }
}
