using System;
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;

/// <summary>
/// The places on a vehicle where its rotating beacons go.
/// </summary>
public class SelectionRotatingLightContainerDescriptor : MonoBehaviour
{
    public List<Transform> selectionRotatingLightContainers = new List<Transform>();
}

/// <summary>
/// A motorbike's handlebar, which turns with the steering.
/// </summary>
public class HandlebarDescriptor : MonoBehaviour
{
}

/// <summary>
/// The lights that sit on a motorbike's handlebar and turn with it.
/// </summary>
public class HandlebarElementsDescriptor : MonoBehaviour
{
    public Transform[] elements = new Transform[0];
}

public static class VehicleLightsUtils
{
    /// <summary>
    /// Moves the handlebar lights under the handlebar, keeping where they are, when the vehicle has
    /// both.
    /// </summary>
    public static void PositionHandlebarLights(Func<HandlebarDescriptor> handlebar, Func<HandlebarElementsDescriptor> elements)
    {
        var bar = handlebar();
        var lights = elements();
        if (ObjectUtil.IsNull(bar) || ObjectUtil.IsNull(lights))
        {
            return;
        }
        foreach (var element in lights.elements)
        {
            element.SetParent(bar.transform, true);
        }
    }
}
