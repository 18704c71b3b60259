// Stand-in for UnityEngine: the quality settings the program sets (the shadow distance).
namespace UnityEngine
{
    public static class QualitySettings
    {
        static QualitySettings()
        {
            EngineLoop.Resetting += () => shadowDistance = 150f;
        }

        public static float shadowDistance { get; set; } = 150f;
    }
}
