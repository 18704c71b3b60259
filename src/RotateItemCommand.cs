/*
 * Undoable rotation that switches an item's world rotation between the two given quaternions and
 * calls RotateItem on its ItemController after each change; Clear does nothing.
 */
using TMCommand;
using UnityEngine;

public partial class RotateItemCommand : ITMCommand
{
    private GameObject targetObject;
    private ItemController itemController = null;
    private readonly Quaternion originalRotation;
    private readonly Quaternion newRotation;

    public RotateItemCommand(GameObject gameObject, Quaternion originalRotation, Quaternion newRotation)
    {
        this.targetObject = gameObject;
        this.originalRotation = originalRotation;
        this.newRotation = newRotation;

        this.itemController = targetObject.GetComponentInChildren<ItemController>();
        // A missing controller is only logged at info level; the command then just rotates the
        // transform.
        if(itemController == null){
            Debug.Log("Could not find target object's ItemController");
        }
    }

    public void Execute()
    {
        targetObject.transform.rotation = newRotation;
        if (itemController != null)
        {
            itemController.RotateItem();
        }
    }

    public void Undo()
    {
        targetObject.transform.rotation = originalRotation;
        if (itemController != null)
        {
            itemController.RotateItem();
        }
    }

    public void Clear()
    {

    }
}
