using System;

/// <summary>
/// Shows an int field in the inspector as a choice among the constants of a type.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ConstPopupAttribute : Attribute
{
    public ConstPopupAttribute(Type type)
    {
        Type = type;
    }

    public Type Type { get; }
}
