// Stand-in for UnityEngine: DynamicGI.
namespace UnityEngine
{
    public static class DynamicGI
    {
        public static bool isConverged => true;
    }
}
