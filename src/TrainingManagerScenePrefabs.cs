/*
 * Component holding the spawn point and trigger prefab references as public fields.
 */
using UnityEngine;

public class TrainingManagerScenePrefabs : MonoBehaviour
{
    public GameObject SpawnPointPrefab;
    public GameObject TriggerPrefab;
}
