using UnityEngine;

/// <summary>
/// A vehicle type's sounds: the prefabs of its audio managers and of its audio pieces.
/// </summary>
public class VehicleSounds : ScriptableObject
{
    public GameObject[] AudioManagers;
    public GameObject[] audioPieces;
}
