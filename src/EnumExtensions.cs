using System;

public static class EnumExtensions
{
    /// <summary>
    /// Whether the flags value holds all the bits of the given value.
    /// </summary>
    public static bool HasValue(this Enum flags, object value)
    {
        long bits = Convert.ToInt64(value);
        return (Convert.ToInt64(flags) & bits) == bits;
    }
}
