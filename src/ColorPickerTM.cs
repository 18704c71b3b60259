using System;
using UnityEngine;

/// <summary>
/// The editor's colour picker, telling its listeners the colour picked.
/// </summary>
public class ColorPickerTM : MonoBehaviour
{
    public event Action<Color> onColorChanged;

    public void PickColor(Color color)
    {
        onColorChanged?.Invoke(color);
    }
}
