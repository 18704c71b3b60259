/*
 * Scales a normalized brake input by a maximum torque.
 */
using UnityEngine;

public class SimpleBrake
{
    [SerializeField]
    public float maxBrakeTorqueConfig { get; set; }

    public SimpleBrake()
    {
        maxBrakeTorqueConfig = 1000;
    }

    /// <summary>
    /// With the default maximum of 1000, an input of 0.5 gives 500.
    /// </summary>
    public float doBrake(float _normalizedBrakeApplied)
    {
        return maxBrakeTorqueConfig * _normalizedBrakeApplied; 
    }
}
