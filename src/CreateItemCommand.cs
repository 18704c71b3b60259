/*
 * Undoable command that creates an editor item on the first Execute. Later Execute and Undo calls
 * only toggle the item's active state and add it to or remove it from the XML through its
 * ItemController. Clear destroys the item for good.
 */
using TellaDor.Services;
using TMCommand;
using UnityEngine;

public partial class CreateItemCommand : ITMCommand
{
    private GameObject item;

    private readonly GameObject basePrefab;
    private readonly TMItemType type;
    private readonly Vector3 position;
    private ITrainingManagerEditorSceneService tmSceneService;
    private ItemController itemController;

    public CreateItemCommand(GameObject prefab, TMItemType type, Vector3 position, 
        ITrainingManagerEditorSceneService tmSceneService)
    {
        this.basePrefab = prefab;
        this.type = type;
        this.position = position;

        this.tmSceneService = tmSceneService;
    }

    public void Execute()
    {
        if (item == null)
        {
            // The first run creates the item through the scene service with the prefab's own
            // rotation; a redo after Undo finds the item already created and only reactivates it.
            item = this.tmSceneService.CreateItem(basePrefab, type, position, basePrefab.transform.rotation);
            itemController = item.GetComponentInChildren<ItemController>();

            // With no ItemController the item stays created but is not tracked in the XML; Undo
            // then only hides it.
            if(itemController == null){
                Debug.LogError("Could not find ItemController for the created item");
                return; 
            }
        }
        else if (!item.activeSelf)
        {
            item.SetActive(true);
            if (itemController != null)
            {
                itemController.AddItemToXML();
            }
        }
    }

    public void Undo()
    {
        item.SetActive(false);
        if (itemController != null)
        {
            itemController.DeleteItemFromXML();
        }       
    }

    public void Clear()
    {
        // Clear relies on the controller found in Execute; values are updated before the item is
        // deleted and destroyed.
        itemController.UpdateValues();
        itemController.DeleteAndDestroyItem();
    }
}
