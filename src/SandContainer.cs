using System;
using TellaDor;
using UnityEngine;
using VehicleDynamics;

/// <summary>
/// A machine's bucket or box: the cargo it holds of its capacity, and its digging tool. Each change
/// of the fill ratio is told with the ratio before and after.
/// </summary>
public class SandContainer : MonoBehaviour, ICargo
{
    public float capacity = 1f;
    public float volume;
    public CargoType cargoType;
    public ManipulatorDigg _manipulatorDigg = new ManipulatorDigg();

    public event Action<float, float, CargoType> OnRatioVariation;
    public event Action OnLoadChanged;

    public float Ratio => volume / capacity;

    public float FillLevel() => Ratio;

    /// <summary>
    /// Takes in cargo of that type, up to the capacity.
    /// </summary>
    public void Load(float added, CargoType type)
    {
        cargoType = type;
        SetVolume(Mathf.Min(capacity, volume + added));
    }

    /// <summary>
    /// Lets out cargo, down to empty.
    /// </summary>
    public void Unload(float removed)
    {
        SetVolume(Mathf.Max(0f, volume - removed));
    }

    private void SetVolume(float newVolume)
    {
        float previous = Ratio;
        volume = newVolume;
        if (!Mathf.Approximately(previous, Ratio))
        {
            OnRatioVariation?.Invoke(previous, Ratio, cargoType);
            OnLoadChanged?.Invoke();
        }
    }
}
