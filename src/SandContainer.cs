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
    private float _volume;
    public CargoType cargoType;
    public ManipulatorDigg _manipulatorDigg = new ManipulatorDigg();

    public event Action<float, float, CargoType> OnRatioVariation;
    public event Action OnLoadChanged;

    public float Ratio => volume / capacity;

    public float FillLevel() => Ratio;

    /// <summary>
    /// The cargo held, as the machine's simulation leaves it.
    /// </summary>
    public float volume
    {
        get => _volume;
        set
        {
            float previous = Ratio;
            _volume = value;
            if (!Mathf.Approximately(previous, Ratio))
            {
                OnRatioVariation?.Invoke(previous, Ratio, cargoType);
                OnLoadChanged?.Invoke();
            }
        }
    }
}
