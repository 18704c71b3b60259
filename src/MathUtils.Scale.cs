public static partial class MathUtils
{
    /// <summary>
    /// Maps value from [fromMin, fromMax] onto [toMin, toMax], clamped to the target range.
    /// </summary>
    public static float Scale(float value, float fromMin, float fromMax, float toMin, float toMax)
    {
        float t = fromMax == fromMin ? 0f : (value - fromMin) / (fromMax - fromMin);
        return toMin + UnityEngine.Mathf.Clamp01(t) * (toMax - toMin);
    }
}
