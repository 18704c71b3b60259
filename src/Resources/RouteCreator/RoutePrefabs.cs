using RouteCreator;
using UnityEngine;

/// <summary>
/// The line a circuit line is drawn with, a network object whose points, width and colour its
/// authority sends to the other stations.
/// </summary>
[ResourceAsset("Prefabs/CircuitLineRenderer")]
public class CircuitLineRendererPrefab : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = new GameObject("CircuitLineRenderer");
        var line = gameObject.AddComponent<CircuitLineRenderer>();
        line._unityEngineLineRender = gameObject.AddComponent<LineRenderer>();
        line._meshCollider = gameObject.AddComponent<MeshCollider>();
        gameObject.AddComponent<UnityEngine.Networking.NetworkIdentity>();
        gameObject.AddComponent<TellaDor.Graphics.CircuitLineRendererDescriptor>().circuitLineRenderer = line._unityEngineLineRender;
        NetAuthorityBehaviour.AddBehaviours(gameObject);
        return gameObject;
    }
}

/// <summary>
/// A walker a free route carries: its animator, model and synced transform.
/// </summary>
[ResourceAsset("Prefabs/FreeRoutePedestrian")]
public class FreeRoutePedestrianPrefab : IResourceBuilder
{
    public Object Build()
    {
        return Walker("FreeRoutePedestrian");
    }

    internal static GameObject Walker(string name)
    {
        var gameObject = new GameObject(name);
        gameObject.AddComponent<Animator>();
        gameObject.AddComponent<TransformSync>();
        new GameObject("Model").AddComponent<SkinnedMeshRenderer>().transform.SetParent(gameObject.transform, false);
        return gameObject;
    }
}

[ResourceAsset("Prefabs/FreeRouteWheelChair")]
public class FreeRouteWheelChairPrefab : IResourceBuilder
{
    public Object Build()
    {
        return FreeRoutePedestrianPrefab.Walker("FreeRouteWheelChair");
    }
}

/// <summary>
/// A route node with its button above it: the button's image and the collider it is clicked on,
/// its click going to the node's method.
/// </summary>
public abstract class RouteNodePrefab<T> : IResourceBuilder where T : MonoBehaviour
{
    protected abstract string ClickMethod { get; }

    public Object Build()
    {
        var gameObject = new GameObject(typeof(T).Name);
        var node = gameObject.AddComponent<T>();
        var button = new GameObject("NodeButton");
        button.transform.SetParent(gameObject.transform, false);
        var click = button.AddComponent<UnityEngine.UI.Button>();
        click.onClick.AddPersistentListener(node, ClickMethod);
        TrafficVehicleFactoryServicePrefab.SetField(node, "_nodeButtonGO", button);
        TrafficVehicleFactoryServicePrefab.SetField(node, "_button", click);
        TrafficVehicleFactoryServicePrefab.SetField(node, "_targetImage", button.AddComponent<UnityEngine.UI.Image>());
        TrafficVehicleFactoryServicePrefab.SetField(node, "_nodeButtonCollider", button.AddComponent<BoxCollider>());
        return gameObject;
    }
}

[ResourceAsset("RouteCreator/FreeRouteNode")]
public class FreeRouteNodePrefab : RouteNodePrefab<FreeRouteNode>
{
    protected override string ClickMethod => "OnClick";
}

[ResourceAsset("RouteCreator/TmCircuitLineNode")]
public class TmCircuitLineNodePrefab : RouteNodePrefab<TmCircuitLineNode>
{
    protected override string ClickMethod => "OnButtonClick";
}
