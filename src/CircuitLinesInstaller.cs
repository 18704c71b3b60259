using System;
using RouteCreator;
using UnityEngine;
using Zenject;

/// <summary>
/// Binds what circuit lines need in the scene: their settings and node factory.
/// </summary>
public class CircuitLinesInstaller
{
    /// <summary>
    /// The line materials, the default width and the renderer prefab a line is drawn with.
    /// </summary>
    [Serializable]
    public class CircuitLineSettings
    {
        public Material TMModeMaterial = new Material();
        public Material SimModeMaterial = new Material();
        public float defaultLineWidth = 0.3f;
        public CircuitLineRenderer circuitLineRenderer;
    }

    public static void Install(DiContainer container)
    {
        container.Bind<CircuitLineSettings>().FromInstance(new CircuitLineSettings { circuitLineRenderer = ((GameObject)Resources.Load(StringUtils.ToBundlePrefabString("CircuitLineRenderer"))).GetComponent<CircuitLineRenderer>() });
        container.BindFactory<TmCircuitLineNode, TmCircuitLineNode.Factory>().FromComponentInNewPrefabResource("RouteCreator/TmCircuitLineNode");
    }
}
