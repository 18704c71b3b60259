/*
 * Builds the Training Manager editor's scene service object in code and returns it as a resource.
 * The route creator gets a dependency solver whose fields each hold one template object: a kind of
 * route-tree node, a leaf button, the route line or a popup. The item creator gets one template
 * object per item kind, each with an options panel. Build only creates objects and sets references
 * between them, so every template is complete by the time Build returns.
 */
using RouteCreator;
using RouteCreator.UI;
using TellaDor.HUD.Prefabs;
using TellaDor.Services.TrainingManager;
using TMCommand;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Training Manager editor's scene service, with the route creator (its dependency solver and
/// the prefab of each node of a route's tree) and the item creator (the prefab of each item).
/// </summary>
[ResourceAsset("TrainingManager/TrainingManagerEditorSceneService")]
public class TrainingManagerEditorSceneServicePrefab : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = new GameObject("TrainingManagerEditorSceneService");
        var service = gameObject.AddComponent<TrainingManagerEditorSceneService>();

        var routeCreator = HudPrefabs.Child(service, "RouteCreator").AddComponent<RouteCreatorManager>();
        var solver = routeCreator.gameObject.AddComponent<DependencySolver>();
        // The solver sits on the route creator's own object and is handed to it as
        // dependencySolver. The service then gets the route creator as routeCreator. Service,
        // route creator and solver are linked this way before any of the solver's templates are
        // filled.
        HudPrefabs.Serialized(routeCreator, "dependencySolver", solver);
        HudPrefabs.Serialized(service, "routeCreator", routeCreator);
        // Each template below is a new root object, not a child of the service object, and is
        // reached only through the solver field that holds it. The canvas renders in world space,
        // so what it shows is placed by world position rather than on the screen.
        solver.canvasPrefab = new GameObject("RouteCreatorCanvas").AddComponent<Canvas>();
        solver.canvasPrefab.renderMode = RenderMode.WorldSpace;
        solver.root = new GameObject("Root").AddComponent<Root>();
        solver.allLanes = new GameObject("AllLanes").AddComponent<AllLanes>();
        solver.laneFromNode = new GameObject("LaneFromNode").AddComponent<LaneFromNode>();
        solver.lane = new GameObject("Lane").AddComponent<Lane>();
        solver.laneWithOnlyStartNode = new GameObject("LaneWithOnlyStartNode").AddComponent<LaneWithOnlyStartNode>();
        solver.lastPoint = new GameObject("LastPoint").AddComponent<LastPoint>();
        solver.connectors = new GameObject("Connectors").AddComponent<Connectors>();
        // One builder makes all three leaf kinds. The type argument picks which Leaf subclass each
        // button object carries.
        solver.leaf = Leaf<Leaf>("PointButton");
        solver.alignedLeaf = Leaf<AlignLeaf>("LaneButton");
        solver.pointLeaf = Leaf<PointLeaf>("RouteEndButton");
        solver.routeVisor = new GameObject("RouteVisor").AddComponent<RouteVisor>();
        // The route visor draws with a LineRenderer on its own object, handed to it as render.
        HudPrefabs.Serialized(solver.routeVisor, "render", solver.routeVisor.gameObject.AddComponent<LineRenderer>());
        solver.confirmPopup = new GameObject("ConfirmRoutePopup").AddComponent<ConfirmPopup>();
        // Unlike the item buttons further down, these popup buttons get no target and no method
        // name.
        solver.confirmPopup.acceptButton = EditorPrefabs.Button(solver.confirmPopup, "ConfirmRouteButton", "Accept", null, null);
        solver.confirmPopup.cancelButton = EditorPrefabs.Button(solver.confirmPopup, "CancelRouteButton", "Cancel", null, null);
        solver.editRoutePopup = new GameObject("EditRoutePopup").AddComponent<EditRoutePopup>();
        // The edit popup's object also carries EditRoutePopupUI and an EditRoutePanelController,
        // which becomes the popup's panel.
        solver.editRoutePopup.gameObject.AddComponent<EditRoutePopupUI>();
        solver.editRoutePopup.panel = solver.editRoutePopup.gameObject.AddComponent<EditRoutePanelController>();
        solver.editRoutePopup.editButton = EditorPrefabs.Button(solver.editRoutePopup, "EditRouteButton", "Edit route", null, null);

        var itemCreator = HudPrefabs.Child(service, "ItemCreator").AddComponent<ItemCreatorManager>();
        // The item creator gets its own child object and is handed to the service as itemCreator,
        // the same way as the route creator.
        HudPrefabs.Serialized(service, "itemCreator", itemCreator);
        itemCreator.spawnPointPrefab = Item("SpawnPointItem");
        // Only the trigger item is built with a scale button. Only it gets a BoxCollider marked as
        // a trigger, so it reports overlaps instead of blocking other bodies.
        itemCreator.triggerPrefab = Item("TriggerItem", true);
        itemCreator.triggerPrefab.AddComponent<BoxCollider>().isTrigger = true;
        itemCreator.palletPrefab = Item("PalletItem");
        itemCreator.assetPrefab = Item("AssetItem");
        // The asset item's TMSpecialComponents points at a child named Model that has a
        // MeshRenderer. Passing false to SetParent keeps that child's local position, rotation and
        // scale at their defaults under the item.
        var special = itemCreator.assetPrefab.AddComponent<TMSpecialComponents>();
        special.targetRendererObject = new GameObject("Model");
        special.targetRendererObject.transform.SetParent(itemCreator.assetPrefab.transform, false);
        special.targetRendererObject.AddComponent<MeshRenderer>();
        return gameObject;
    }

    /// <summary>
    /// A leaf of a route's tree: a button whose click goes to the leaf.
    /// </summary>
    private static T Leaf<T>(string name) where T : Leaf
    {
        var leaf = new GameObject(name).AddComponent<T>();
        leaf.ui = leaf.gameObject.AddComponent<LeafUI>();
        leaf.ui.image = leaf.gameObject.AddComponent<Image>();
        // A click on the button runs LeafUI's HandleUIButtonClick.
        leaf.gameObject.AddComponent<Button>().onClick.AddPersistentListener(leaf.ui, "HandleUIButtonClick");
        var onClick = new UnityEngine.Events.UnityEvent();
        // The event stored as the LeafUI's onClick calls the leaf's Click, which sends the leaf's
        // lane and point up the route tree.
        onClick.AddPersistentListener(leaf, "Click");
        HudPrefabs.Serialized(leaf.ui, "onClick", onClick);
        return leaf;
    }

    /// <summary>
    /// An item with its options panel: move, rotate, scale (an item whose size the exercise
    /// keeps) or delete it.
    /// </summary>
    private static GameObject Item(string name, bool scaled = false)
    {
        var item = new GameObject(name);
        var controller = item.AddComponent<ItemController>();
        // Every item's options panel is a canvas on its controller. Each button below calls the
        // named ItemController method.
        controller.panel = EditorPrefabs.Canvas(controller, "ItemOptions", false);
        EditorPrefabs.Button(controller.panel.transform, "MoveItemButton", "Move", controller, "ShowMoveGizmo");
        EditorPrefabs.Button(controller.panel.transform, "RotateItemButton", "Rotate", controller, "ShowRotationGizmo");
        // With the default scaled = false the panel has only move, rotate and delete.
        if (scaled)
        {
            EditorPrefabs.Button(controller.panel.transform, "ScaleItemButton", "Scale", controller, "ShowScaleGizmo");
        }
        EditorPrefabs.Button(controller.panel.transform, "DeleteItemButton", "Delete", controller, "Delete");
        return item;
    }
}
