using System.Collections;
using System.Collections.Generic;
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

        private readonly List<GameObject> _items = new List<GameObject>();

        /// <summary>
        /// An exercise opened in the editor replaces the items of the one open before.
        /// </summary>
        [Inject]
        private void Construct()
        {
            _tmGlobalService.OnLoadExerciseTemplateSuccess += Restore;
        }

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
        /// (the initial one when it is the first), a trigger or a pallet, named after its kind and
        /// the first number from the count of the kind's entries up that none of them holds.
        /// </summary>
        public GameObject CreateItem(GameObject prefab, TMItemType type, Vector3 ground, Quaternion q)
        {
            var exercise = _tmGlobalService.Exercise.TrainingManagerExercise;
            var name = type.ToString();
            object entry = null;
            IList items = null;
            if (type == TMItemType.SpawnPoint)
            {
                name = NewName(name, exercise.SpawnPoints.Select(s => s.Name));
                entry = new TMSpawnPoint { Name = name, InitialSpawnPoint = !exercise.SpawnPoints.Any() };
                items = exercise.SpawnPoints;
            }
            else if (type == TMItemType.Trigger)
            {
                name = NewName(name, exercise.Triggers.Select(t => t.Name));
                entry = new TMTrigger { Name = name, HaloType = "Box", Visible = true };
                items = exercise.Triggers;
            }
            else if (type == TMItemType.Pallet)
            {
                name = NewName(name, exercise.Pallets.Select(p => p.Name));
                entry = new TMPallet { Name = name };
                items = exercise.Pallets;
            }
            var item = Place(prefab, ground, q, items, entry);
            item.name = name;
            Debug.Log("Training Manager editor: " + item.name + " placed at " + ground);
            item.GetComponent<ItemController>()?.AddItemToXML();
            item.GetComponent<TMSpecialComponents>()?.AddComponents();
            return item;
        }

        private static string NewName(string kind, IEnumerable<string> names)
        {
            var number = names.Count() + 1;
            while (names.Contains(kind + number))
            {
                number++;
            }
            return kind + number;
        }

        /// <summary>
        /// Places the items of the exercise just opened, in place of those placed before.
        /// </summary>
        public void Restore()
        {
            _items.ForEach(Destroy);
            _items.Clear();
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
            foreach (var pallet in exercise.Pallets)
            {
                Place(palletPrefab, pallet.Position, Quaternion.Euler(pallet.Angle), exercise.Pallets, pallet).name = pallet.Name;
            }
        }

        private GameObject Place(GameObject prefab, Vector3 position, Quaternion rotation, IList items, object entry)
        {
            var item = _container.InstantiatePrefab(prefab);
            item.transform.SetPositionAndRotation(position, rotation);
            item.GetComponent<ItemController>().SetEntry(items, entry);
            _items.Add(item);
            return item;
        }
    }
}
