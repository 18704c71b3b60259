using System;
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
