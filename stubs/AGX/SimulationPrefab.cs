// Stand-in for AGXUnity: the simulation prefab, with its licence manager.
using UnityEngine;

[ResourceAsset("AGXUnity.Simulation")]
public class AGXSimulationPrefab : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = new GameObject("AGXUnity.Simulation");
        gameObject.AddComponent<AGXUnity.Simulation>();
        gameObject.AddComponent<AGXUnity.AGXLicenseManager>();
        return gameObject;
    }
}
