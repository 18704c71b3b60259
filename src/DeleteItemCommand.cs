/*
 * Undoable delete that hides the item and removes it from the XML instead of destroying it, so
 * Undo can reactivate it and add it back; Clear does nothing.
 */
using TMCommand;
using UnityEngine;

public class DeleteItemCommand : ITMCommand
{
    private GameObject item;
    private ItemController itemController;

    public DeleteItemCommand(GameObject item)
    {
        this.item = item;
        // The controller is looked up once here; if it is missing, Execute and Undo only toggle
        // visibility.
        this.itemController = item.GetComponentInChildren<ItemController>();

        if(itemController == null){
            Debug.LogError("Could not find ItemController for the target object");
        }
    }

    public void Execute()
    {
        item.SetActive(false);
        if (itemController != null)
        {
            itemController.DeleteItemFromXML();
        }
    }

    public void Undo()
    {
        item.SetActive(true);
        if (itemController != null)
        {
            itemController.AddItemToXML();
        }
    }

    public void Clear()
    {
       
    }
}
