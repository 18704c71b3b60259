using TellaDor.Services;
using TMCommand;
using UnityEngine;

/// <summary>
/// The Training Manager editor's menu of items to add where the scene was clicked (this object's
/// position), with a button per kind of item.
/// </summary>
public class AddItemController : PanelController
{
    public GameObject PalletButton;
    public GameObject AssetButton;
    public GameObject LogSimAssetButton;

    public void SetCanvasCamera(Camera camera)
    {
        GetComponent<Canvas>().worldCamera = camera;
    }

    /// <summary>
    /// Places an item of the kind (a TMItemType) where the scene was clicked, as an edit that can
    /// be undone.
    /// </summary>
    public void AddItem(int type)
    {
        var itemType = (TMItemType)type;
        _tmSceneService.Execute(new CreateItemCommand(FindObjectOfType<ItemCreatorManager>().GetPrefab(itemType), itemType, transform.position, _tmSceneService));
    }

    /// <summary>
    /// Starts a circuit line where the scene was clicked; the next clicks add its nodes.
    /// </summary>
    public void AddCircuitLine()
    {
        EnablePanel(false);
        _tmSceneService.createLine(transform.position);
    }

    /// <summary>
    /// Starts the user vehicle's route on the traffic lanes.
    /// </summary>
    public void AddUserVehicleRoute()
    {
        EnablePanel(false);
        _tmSceneService.CreateUserVehicleRoute();
    }

    /// <summary>
    /// Starts a free route where the scene was clicked; the next clicks add its nodes.
    /// </summary>
    public void AddFreeRoute()
    {
        EnablePanel(false);
        _tmSceneService.crateFreeRoute(transform.position);
    }
}
