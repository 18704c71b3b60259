/*
 * Undoable scale change that sets an object's local scale to the new or the original value and
 * calls ScaleItem on the related ItemController after each change; Clear does nothing.
 */
using TMCommand;
using UnityEngine;

public partial class ScaleItemCommand : ITMCommand
{
    private GameObject targetObject;
    private ItemController itemController;
    private readonly Vector3 originalScale;
    private readonly Vector3 newScale;

    public ScaleItemCommand(GameObject targetObject, Vector3 originalScale, Vector3 newScale)
    {
        this.targetObject = targetObject;
        this.originalScale = originalScale;
        this.newScale = newScale;
        // The controller is searched first on the object and its parents, then in its children, so
        // the target can be a part of an item. If neither search finds one, the error is logged
        // and scaling still works without the controller update.
        this.itemController = targetObject.GetComponentInParent<ItemController>();
        //Search in child objects
        if(itemController == null) {
            itemController = targetObject.GetComponentInChildren<ItemController>();
            //If not found even in child objects error
            if(itemController == null){
                Debug.LogError("Could not find target object's ItemController");
                return;
            }
        }
    }

    public void Execute()
    {
        // localScale is relative to the parent, so both stored vectors are local scales as well.
        this.targetObject.transform.localScale = this.newScale;
        if (this.itemController != null)
        {
            this.itemController.ScaleItem();
        }
    }

    public void Undo()
    {
        this.targetObject.transform.localScale = this.originalScale;
        if (this.itemController != null)
        {
            this.itemController.ScaleItem();
        }
    }

    public void Clear()
    {

    }
}
