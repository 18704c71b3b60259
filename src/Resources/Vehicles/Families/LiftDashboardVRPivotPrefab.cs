using UnityEngine;

/// <summary>
/// The pivot the lift dashboard screen places on the lift, which holds its panel in VR.
/// </summary>
[ResourceAsset("LiftDashboardVRPivot")]
public class LiftDashboardVRPivotPrefab : IResourceBuilder
{
    public Object Build()
    {
        return new GameObject("LiftDashboardVRPivot");
    }
}
