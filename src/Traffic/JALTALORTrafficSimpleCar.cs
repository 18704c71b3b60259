using UnityEngine;

/// <summary>
/// Body of a traffic car: its top speed.
/// </summary>
public class JALTALORTrafficSimpleCar : MonoBehaviour
{
    public float maxSpeed = 120f;

    public void Initialize()
    {
        enabled = true;
    }
}
