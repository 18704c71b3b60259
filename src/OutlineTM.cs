using UnityEngine;

/// <summary>
/// Outlines an item the Training Manager editor placed, so it can be seen and picked.
/// </summary>
public class OutlineTM : MonoBehaviour
{
    public Color color = Color.yellow;
}
