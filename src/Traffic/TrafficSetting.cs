/*
 * Holds a scenery's traffic spawner settings as plain public fields on a ScenerySetting, with no
 * logic of its own.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Traffic spawner settings of a scenery.
/// </summary>
public class TrafficSetting : TellaDor.Services.SceneryService.ScenerySetting
{
    public int totalAmountOfCars;
    public int amount;
    public float maxDistance;
    public float offset;
    public float closerRange;
    public float refreshTime;
    public Vector3 unusedCarsPosition;
    public bool respawnIfUpSideDown;
    public float respawnUpSideDownTime;
    public float respawnAltitude;
    public bool disableMultiThreading;
    public Vector3 globalPointOffset;
    public int carsCheckedPerFrame;
    public float initialNotSpawningRadius;
    /// <summary>
    /// Both lists start empty instead of null, so code iterating a freshly created setting sees no
    /// entries.
    /// </summary>
    public List<JALTALORTrafficSpawner.AIVehicleProportion> VehiclesIds = new List<JALTALORTrafficSpawner.AIVehicleProportion>();
    public List<GameObject> CrossingEntities = new List<GameObject>();
    public GameObject CrashPrefab;
    public GameObject BrokenCarPrefab;
}
