using System.Collections;
using TrainingManager;
using UnityEngine;

namespace TMCommand
{
    /// <summary>
    /// Links an item placed in the editor to its entry in the exercise: the entry follows the
    /// item's transform and leaves or rejoins the exercise's list with the item.
    /// </summary>
    public class ItemController : MonoBehaviour
    {
        public IList Items;
        public object Item;

        public void AddItemToXML()
        {
            if (!Items.Contains(Item))
            {
                Items.Add(Item);
            }
            UpdateValues();
        }

        public void DeleteItemFromXML()
        {
            Items.Remove(Item);
        }

        public void MoveItem()
        {
            UpdateValues();
        }

        public void RotateItem()
        {
            UpdateValues();
        }

        public void ScaleItem()
        {
            UpdateValues();
        }

        public void UpdateValues()
        {
            Transform t = transform;
            if (Item is TMSpawnPoint spawnPoint)
            {
                spawnPoint.Position = t.position;
                spawnPoint.Angle = t.eulerAngles;
            }
            else if (Item is TMTrigger trigger)
            {
                trigger.Position = t.position;
                trigger.Angle = t.eulerAngles;
                trigger.Size = t.localScale;
            }
        }

        public void DeleteAndDestroyItem()
        {
            DeleteItemFromXML();
            Destroy(gameObject);
        }
    }
}
