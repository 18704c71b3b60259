/*
 * Undoable move that sets an item's world position to the new or the original value. After each
 * change it calls MoveItem on the ItemController found in the item's children at construction, if
 * there is one; Clear does nothing.
 */
using TellaDor.Services;
using TMCommand;
using UnityEngine;

public partial class MoveItemCommand : ITMCommand
{
    private GameObject targetObject;
    private ItemController itemController = null;
    private readonly Vector3 originalPosition;
    private readonly Vector3 newPosition;

    public MoveItemCommand(GameObject targetObject, Vector3 originalPosition, Vector3 newPosition)
    {
        this.targetObject = targetObject;
        this.originalPosition = originalPosition;
        this.newPosition = newPosition;
        this.itemController = targetObject.GetComponentInChildren<ItemController>();
    }

    public void Execute()
    {
        targetObject.transform.position = newPosition;
        if (itemController != null){
            itemController.MoveItem();
        }
    }

    public void Undo()
    {
        targetObject.transform.position = originalPosition;
        if (itemController != null)
        {
            // Undo looks the controller up in the children again, while the null check above uses
            // the controller cached at construction.
            targetObject.GetComponentInChildren<ItemController>().MoveItem();
        }
    }

    public void Clear()
    {

    }
}
