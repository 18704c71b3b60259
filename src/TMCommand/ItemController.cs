using System.Collections;
using TrainingManager;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TMCommand
{
    /// <summary>
    /// The options panel of an item placed in the editor, and the link to its entry in the
    /// exercise (none for an asset): the entry follows the item's transform and leaves or rejoins
    /// the exercise's list with the item. A click on the item shows its options.
    /// </summary>
    public class ItemController : PanelController, IPointerClickHandler
    {
        private IList _items;
        private object _item;

        /// <summary>
        /// Links the item to its entry in the exercise's list.
        /// </summary>
        public void SetEntry(IList items, object item)
        {
            _items = items;
            _item = item;
        }

        public void AddItemToXML()
        {
            if (_items != null && !_items.Contains(_item))
            {
                _items.Add(_item);
                Debug.Log("Training Manager editor: " + name + " in the exercise");
            }
            UpdateValues();
        }

        public void DeleteItemFromXML()
        {
            if (_items != null && _items.Contains(_item))
            {
                _items.Remove(_item);
                Debug.Log("Training Manager editor: " + name + " out of the exercise");
            }
        }

        public void MoveItem()
        {
            UpdateValues();
            Debug.Log("Training Manager editor: " + name + " moved to " + transform.position);
        }

        public void RotateItem()
        {
            UpdateValues();
            Debug.Log("Training Manager editor: " + name + " turned to " + transform.eulerAngles);
        }

        public void ScaleItem()
        {
            UpdateValues();
            Debug.Log("Training Manager editor: " + name + " scaled to " + transform.localScale);
        }

        public void UpdateValues()
        {
            Transform t = transform;
            if (_item is TMSpawnPoint spawnPoint)
            {
                spawnPoint.Position = t.position;
                spawnPoint.Angle = t.eulerAngles;
            }
            else if (_item is TMTrigger trigger)
            {
                trigger.Position = t.position;
                trigger.Angle = t.eulerAngles;
                trigger.Size = t.localScale;
            }
            else if (_item is TMPallet pallet)
            {
                pallet.Position = t.position;
                pallet.Angle = t.eulerAngles;
            }
        }

        public void DeleteAndDestroyItem()
        {
            DeleteItemFromXML();
            Destroy(gameObject);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            _tmSceneService.ItemOptionsPanel = this;
            EnablePanel(true);
        }

        public void ShowMoveGizmo()
        {
            _tmSceneService.ShowMoveGizmo(gameObject);
        }

        public void ShowRotationGizmo()
        {
            _tmSceneService.ShowRotationGizmo(gameObject);
        }

        public void ShowScaleGizmo()
        {
            _tmSceneService.ShowScaleGizmo(gameObject);
        }

        public void Delete()
        {
            EnablePanel(false);
            _tmSceneService.Execute(new DeleteItemCommand(gameObject));
        }
    }
}
