using UnityEngine;

/// <summary>
/// Engine sound of a traffic car.
/// </summary>
public class TrafficAudioManager : MonoBehaviour
{
}
