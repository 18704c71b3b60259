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
/// The light car a free route carries: the traffic car's graphics with its 2 x 1.5 x 4 m body, on
/// its root, as the chassis renderer, four wheels of 0.35 m radius under their pivots and its
/// synced transform.
/// </summary>
[ResourceAsset("Prefabs/FreeRouteCRV")]
public class FreeRouteCRVPrefab : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = Body("FreeRouteCRV", new Vector3(2f, 1.5f, 4f));
        CRVModelPrefab.Graphics(gameObject).ChasisRenderer = gameObject.GetComponent<MeshRenderer>();
        var wheels = gameObject.AddComponent<WheelsPivotDescriptor>();
        foreach (var (name, position) in new[] { ("WheelFL", new Vector3(-0.8f, 0.35f, 1.3f)), ("WheelFR", new Vector3(0.8f, 0.35f, 1.3f)),
                                                 ("WheelBL", new Vector3(-0.8f, 0.35f, -1.3f)), ("WheelBR", new Vector3(0.8f, 0.35f, -1.3f)) })
        {
            var pivot = new GameObject(name).transform;
            pivot.SetParent(gameObject.transform, false);
            pivot.localPosition = position;
            (name[5] == 'F' ? wheels.FrontWheels : wheels.BackWheels).Add(Wheel(pivot, Vector3.zero, 0.35f));
            wheels.TransformPivots.Add(new VehicleTextureDescriptor.MyList { TransformPivot = pivot });
        }
        return gameObject;
    }

    /// <summary>
    /// A character's root: its synced transform and a blank mesh of that size standing on the ground.
    /// </summary>
    internal static GameObject Body(string name, Vector3 size)
    {
        var gameObject = new GameObject(name);
        gameObject.AddComponent<TransformSync>();
        gameObject.AddComponent<MeshRenderer>().localBounds = new Bounds(new Vector3(0f, size.y / 2f, 0f), size);
        return gameObject;
    }

    /// <summary>
    /// A wheel of that radius: a blank mesh at its place.
    /// </summary>
    internal static Transform Wheel(Transform parent, Vector3 position, float radius)
    {
        var wheel = new GameObject("Wheel").AddComponent<MeshRenderer>();
        wheel.transform.SetParent(parent, false);
        wheel.transform.localPosition = position;
        wheel.localBounds = new Bounds(Vector3.zero, new Vector3(0.25f, radius * 2f, radius * 2f));
        return wheel.transform;
    }
}

/// <summary>
/// The bicycle a free route carries: its body, moved by its animator, and its synced transform.
/// </summary>
[ResourceAsset("Prefabs/FreeRouteBicycle")]
public class FreeRouteBicyclePrefab : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = FreeRouteCRVPrefab.Body("FreeRouteBicycle", new Vector3(0.6f, 1.1f, 1.8f));
        gameObject.AddComponent<Animator>();
        return gameObject;
    }
}

/// <summary>
/// The ball a free route carries: a ball of 0.106 m radius with its material descriptor, rolling
/// under its synced transform.
/// </summary>
[ResourceAsset("Prefabs/FreeRouteBall")]
public class FreeRouteBallPrefab : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = new GameObject("FreeRouteBall");
        gameObject.AddComponent<TransformSync>();
        var ball = new GameObject("Ball").AddComponent<MeshRenderer>();
        ball.transform.SetParent(gameObject.transform, false);
        ball.transform.localPosition = new Vector3(0f, 0.106f, 0f);
        ball.localBounds = new Bounds(Vector3.zero, Vector3.one * 0.212f);
        ball.gameObject.AddComponent<TellaDor.Graphics.MaterialDescriptor>();
        return gameObject;
    }
}

/// <summary>
/// The forklift a free route carries in the LOGSIM product: its body, two front wheels of 0.3 m
/// radius, two steering back wheels of 0.2 m and its synced transform.
/// </summary>
[ResourceAsset("Prefabs/FreeRouteForklift")]
public class FreeRouteForkliftPrefab : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = FreeRouteCRVPrefab.Body("FreeRouteForklift", new Vector3(1.2f, 2.2f, 2.6f));
        var wheels = gameObject.AddComponent<WheelsPivotDescriptor>();
        foreach (float side in new[] { -0.5f, 0.5f })
        {
            wheels.FrontWheels.Add(FreeRouteCRVPrefab.Wheel(gameObject.transform, new Vector3(side, 0.3f, 0.7f), 0.3f));
            wheels.BackWheels.Add(FreeRouteCRVPrefab.Wheel(gameObject.transform, new Vector3(side, 0.2f, -0.9f), 0.2f));
        }
        return gameObject;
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
