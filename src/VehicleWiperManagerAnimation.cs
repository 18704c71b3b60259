using UnityEngine;

/// <summary>
/// Wipers whose animation plays at the speed of the wiper status.
/// </summary>
public class VehicleWiperManagerAnimation : VehicleWiperManager
{
    public Animator animator;

    private void Update()
    {
        if (ObjectUtil.IsNotNull(animator))
        {
            animator.speed = GetWiperStatus();
        }
    }
}
