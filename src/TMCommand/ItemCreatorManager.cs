using System.Collections;
using System.Linq;
using TellaDor.Services;
using TrainingManager;
using UnityEngine;
using Zenject;

namespace TMCommand
{
    /// <summary>
    /// Places the items of the exercise open in the editor: the prefab of each kind, its object in
    /// the scene and its entry in the exercise.
    /// </summary>
    public class ItemCreatorManager : MonoBehaviour
    {
        [Inject] private ITrainingManagerEditorGlobalService _tmGlobalService;
        [Inject] private DiContainer _container;

        public GameObject spawnPointPrefab;
        public GameObject triggerPrefab;
        public GameObject palletPrefab;
        public GameObject assetPrefab;

        public GameObject GetPrefab(TMItemType type)
        {
            switch (type)
            {
                case TMItemType.SpawnPoint:
                    return spawnPointPrefab;
                case TMItemType.Trigger:
                    return triggerPrefab;
                case TMItemType.Pallet:
                    return palletPrefab;
                default:
                    return assetPrefab;
            }
        }

        /// <summary>
        /// A new item of the kind at the point, with a new entry in the exercise for a spawn point
        /// (the initial one when it is the first) or a trigger.
        /// </summary>
        public GameObject CreateItem(GameObject prefab, TMItemType type, Vector3 ground, Quaternion q)
        {
            var exercise = _tmGlobalService.Exercise.TrainingManagerExercise;
            object entry = null;
            IList items = null;
            if (type == TMItemType.SpawnPoint)
            {
                entry = new TMSpawnPoint { Name = "SpawnPoint" + (exercise.SpawnPoints.Count + 1), InitialSpawnPoint = !exercise.SpawnPoints.Any() };
                items = exercise.SpawnPoints;
            }
            else if (type == TMItemType.Trigger)
            {
                entry = new TMTrigger { Name = "Trigger" + (exercise.Triggers.Count + 1), HaloType = "Box", Visible = true };
                items = exercise.Triggers;
            }
            var item = Place(prefab, ground, q, items, entry);
            item.name = (entry as TMSpawnPoint)?.Name ?? (entry as TMTrigger)?.Name ?? type.ToString();
            Debug.Log("Training Manager editor: " + item.name + " placed at " + ground);
            item.GetComponent<ItemController>()?.AddItemToXML();
            item.GetComponent<TMSpecialComponents>()?.AddComponents();
            return item;
        }

        /// <summary>
        /// Places the items of the exercise just opened.
        /// </summary>
        public void Restore()
        {
            var exercise = _tmGlobalService.Exercise.TrainingManagerExercise;
            foreach (var spawnPoint in exercise.SpawnPoints)
            {
                Place(spawnPointPrefab, spawnPoint.Position, Quaternion.Euler(spawnPoint.Angle), exercise.SpawnPoints, spawnPoint).name = spawnPoint.Name;
            }
            foreach (var trigger in exercise.Triggers)
            {
                var item = Place(triggerPrefab, trigger.Position, Quaternion.Euler(trigger.Angle), exercise.Triggers, trigger);
                item.name = trigger.Name;
                item.transform.localScale = trigger.Size;
            }
        }

        private GameObject Place(GameObject prefab, Vector3 position, Quaternion rotation, IList items, object entry)
        {
            var item = _container.InstantiatePrefab(prefab);
            item.transform.SetPositionAndRotation(position, rotation);
            item.GetComponent<ItemController>().SetEntry(items, entry);
            return item;
        }
    }
}
