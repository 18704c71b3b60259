public static partial class MathUtils
{
    /// <summary>
    /// True when value is a whole multiple of factor; a factor of 0 never divides.
    /// </summary>
    public static bool IsMultipleOf(int value, int factor)
    {
        return factor != 0 && value % factor == 0;
    }

    /// <summary>
    /// True when the two values are equal but for float rounding.
    /// </summary>
    public static bool AreEquals(float a, float b)
    {
        return UnityEngine.Mathf.Approximately(a, b);
    }

    /// <summary>
    /// Maps value from [fromMin, fromMax] onto [toMin, toMax], clamped to the target range.
    /// </summary>
    public static float Scale(float value, float fromMin, float fromMax, float toMin, float toMax)
    {
        float t = fromMax == fromMin ? 0f : (value - fromMin) / (fromMax - fromMin);
        return toMin + UnityEngine.Mathf.Clamp01(t) * (toMax - toMin);
    }
}
