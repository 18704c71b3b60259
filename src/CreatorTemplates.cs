/*
 * Scans every component in an object's tree, including inactive ones. For each component whose
 * exact type is a descriptor handled by some creator, it builds that creator, hands it the
 * component and asks it to create objects for the mode. The descriptor-to-creator map is built
 * once by reflection over this assembly and then cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.SimulatorModes;
using UnityEngine;
/// <summary>
/// Runs the creator of every descriptor found in an object's tree.
/// </summary>
public static class CreatorTemplates
{
    /// <summary>
    /// Filled on first use and never rebuilt.
    /// </summary>
    private static Dictionary<Type, Type> _creatorsByDescriptor;

    public static void Instantiate(GameObject gameObject, Mode mode)
    {
        foreach (Component component in gameObject.GetComponentsInChildren<Component>(true))
        {
            // Matches the exact runtime type only; a subclass of a descriptor finds no creator.
            if (CreatorsByDescriptor().TryGetValue(component.GetType(), out Type creatorType))
            {
                // Needs the creator to have a public parameterless constructor.
                object creator = Activator.CreateInstance(creatorType);
                creatorType.GetProperty("Descriptor").SetValue(creator, component);
                ((IDescriptorCreators)creator).CreateGOs(mode);
            }
        }
    }

    private static Dictionary<Type, Type> CreatorsByDescriptor()
    {
        // Keys each concrete creator type by the first generic argument of its
        // DescriptorCreators<,> base; ToDictionary throws if two creators claim the same
        // descriptor.
        return _creatorsByDescriptor ?? (_creatorsByDescriptor = typeof(CreatorTemplates).Assembly.GetTypes()
            .Where(t => !t.IsAbstract && typeof(IDescriptorCreators).IsAssignableFrom(t) && t.BaseType != null && t.BaseType.IsGenericType
                        && t.BaseType.GetGenericTypeDefinition() == typeof(DescriptorCreators<,>))
            .ToDictionary(t => t.BaseType.GetGenericArguments()[0]));
    }
}
