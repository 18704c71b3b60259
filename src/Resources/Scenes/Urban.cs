using System.Linq;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The urban scenery's core scene: a street of two car lanes 500 m long, the first northbound
/// through the first spawn point at the origin (from 200 m behind it), the second southbound 3.5 m
/// to its west, each turning into the other at its end.
/// </summary>
[SceneBuilder("Urban_Core")]
public class UrbanScene : ISceneBuilder
{
    private const TSLaneInfo.VehicleType Cars = TSLaneInfo.VehicleType.light | TSLaneInfo.VehicleType.medium | TSLaneInfo.VehicleType.heavy | TSLaneInfo.VehicleType.bus;

    public void Build(Scene scene)
    {
        new GameObject("TSMainManager").AddComponent<TSMainManager>().lanes = new[] { Lane(0f, -200f, 10f, 1), Lane(-3.5f, 300f, -10f, 0) };
        new GameObject("SpawnPoint1").AddComponent<SpawnPointDescriptor>();
    }

    /// <summary>
    /// A lane of 51 points 10 m apart along z from start, turning at its end into the next lane.
    /// </summary>
    private static TSLaneInfo Lane(float x, float start, float step, int next)
    {
        var points = Enumerable.Range(0, 51).Select(i => new TSPoints { point = new Vector3(x, 0f, start + step * i), distanceToNextPoint = 10f }).ToArray();
        return new TSLaneInfo { points = points, vehicleType = Cars, connectors = new[] { new TSLaneConnector { direction = TSLaneConnector.Direction.Left, nextLane = next } } };
    }
}
