using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

/// <summary>
/// Lookups over a type's members by reflection.
/// </summary>
public static class ReflectionUtils
{
    /// <summary>
    /// The values of T's public static fields of type T, in declaration order.
    /// </summary>
    public static List<T> GetAllPublicStaticFieldsInType<T>()
    {
        return typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(f => f.FieldType == typeof(T)).Select(f => (T)f.GetValue(null)).ToList();
    }

    /// <summary>
    /// The concrete types of the program that derive from the type.
    /// </summary>
    public static IEnumerable<Type> GetSubTypesOfType(Type type)
    {
        return type.Assembly.GetTypes().Where(t => t.IsSubclassOf(type) && !t.IsAbstract);
    }

    /// <summary>
    /// The values of the type's static fields of type T, in declaration order.
    /// </summary>
    public static List<T> GetAllStaticFields<T>(System.Type type)
    {
        return type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
            .Where(f => f.FieldType == typeof(T)).Select(f => (T)f.GetValue(null)).ToList();
    }
}
