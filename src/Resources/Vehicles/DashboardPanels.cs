using System;
using System.Linq;
using System.Reflection;
using TellaDor.HUD;
using TellaDor.HUD.Prefabs;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds a dashboard's panels: each panel a child holding its descriptor, whose lamps, texts,
/// needles, bar segments and digit lamps are children named after the descriptor's fields.
/// </summary>
public static class DashboardPanels
{
    /// <summary>
    /// A panel whose groups of lamps (bar gauges, figures 0 to 9 of a digit) have the given
    /// number of lamps.
    /// </summary>
    public static T Panel<T>(GameObject root, string name, int segments = 10) where T : AbstractHComponentDescriptor
    {
        return PanelOn<T>(HudPrefabs.Child(root.transform, name), segments);
    }

    /// <summary>
    /// A panel whose descriptor is on the given object, its lamps among the object's children.
    /// </summary>
    public static T PanelOn<T>(GameObject gameObject, int segments = 10) where T : AbstractHComponentDescriptor
    {
        var panel = gameObject.AddComponent<T>();
        Fill(panel, panel, typeof(AbstractHComponentDescriptor), segments);
        return panel;
    }

    public static Image Lamp(Component panel, string name)
    {
        var lamp = HudPrefabs.Child(panel, name).AddComponent<Image>();
        lamp.sprite = Resources.Load<Sprite>("Dashboard/" + name);
        return lamp;
    }

    /// <summary>
    /// The vehicle's outline panel: the outline a vehicle of no bus kind of its own takes (its
    /// sprite the exercise vehicle's icon) with the doors inside it, and with doors the bus's door
    /// lamps.
    /// </summary>
    public static HDES_TP_VehicleType VehicleType(GameObject root, int doors)
    {
        var panel = HudPrefabs.Child(root.transform, "VehicleType").AddComponent<HDES_TP_VehicleType>();
        Image outline = Lamp(panel, "Outline");
        panel.TruckSprite.vehicleImage = outline;
        panel.TruckSprite.vehicleDoors = Enumerable.Range(0, doors).Select(i => Lamp(outline, "Door" + i)).ToArray();
        if (doors > 0)
        {
            panel.BusFrontDoor = Lamp(panel, "BusFrontDoor");
            panel.BusBackDoor = Lamp(panel, "BusBackDoor");
        }
        return panel;
    }

    /// <summary>
    /// A needle that turns from minRotation at minValue to maxRotation at maxValue.
    /// </summary>
    public static void Scale(AbstractHComponentDescriptor.Needle needle, float minValue, float maxValue, float minRotation, float maxRotation)
    {
        needle.MinValue = minValue;
        needle.MaxValue = maxValue;
        needle.MinValueRotation = minRotation;
        needle.MaxValueRotation = maxRotation;
    }

    public static void Scale(AbstractHComponentDescriptor.Bar bar, float minValue, float maxValue)
    {
        bar.MinValue = minValue;
        bar.MaxValue = maxValue;
    }

    /// <summary>
    /// The parts of a group (a needle, a bar, a counter) are named after the group, and a bar's
    /// lamps after the bar alone.
    /// </summary>
    private static void Fill(object target, Component parent, Type baseType, int segments, string group = "")
    {
        for (Type type = target.GetType(); type != null && type != baseType; type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                string name = target is AbstractHComponentDescriptor.Bar ? group : group + field.Name;
                object value = Part(field.FieldType, name, parent, field.GetValue(target), segments);
                if (value != null)
                {
                    field.SetValue(target, value);
                }
            }
        }
    }

    private static object Part(Type type, string name, Component parent, object current, int segments)
    {
        if (type == typeof(Image))
        {
            return Lamp(parent, name);
        }
        if (type == typeof(Text))
        {
            return HudPrefabs.Child(parent, name).AddComponent<Text>();
        }
        if (type == typeof(RectTransform) || type == typeof(Transform))
        {
            return HudPrefabs.Child(parent, name).transform;
        }
        if (type == typeof(Image[]))
        {
            var group = HudPrefabs.Child(parent, name);
            var lamps = new Image[segments];
            for (int i = 0; i < segments; i++)
            {
                lamps[i] = Lamp(group.transform, name + i);
            }
            return lamps;
        }
        if (current != null && type.IsDefined(typeof(SerializableAttribute), false))
        {
            Fill(current, HudPrefabs.Child(parent, name).transform, typeof(object), segments, name);
        }
        return null;
    }
}
