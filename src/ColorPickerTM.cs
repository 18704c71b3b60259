using System;
using UnityEngine;

/// <summary>
/// The editor's colour picker; picking a colour tells its listeners.
/// </summary>
public class ColorPickerTM : MonoBehaviour
{
    public event Action<Color> onColorChanged;

    public void PickColor(Color color)
    {
        onColorChanged?.Invoke(color);
    }
}
