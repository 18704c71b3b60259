using UnityEngine;

/// <summary>
/// The dumper's bucket lever, from -1 (lower) to 1 (raise).
/// </summary>
public class DumperControl : MonoBehaviour
{
    public float input;
}
