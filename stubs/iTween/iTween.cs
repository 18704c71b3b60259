// Stand-in for iTween: paths as polylines through their points, with lengths, partial lengths, percents and points along them.
using System.Linq;
using UnityEngine;

public class iTween
{
    private const int Steps = 10;

    private static Vector3[] Points(Transform[] path) => path.Select(t => t.position).ToArray();

    public static Vector3[] getPathPoints(Transform[] path) => getPathPoints(Points(path));

    public static Vector3[] getPathPoints(Vector3[] path)
    {
        if (path.Length < 2)
        {
            return (Vector3[])path.Clone();
        }
        var points = Enumerable.Range(0, path.Length - 1).SelectMany(i => Enumerable.Range(0, Steps).Select(s => Vector3.Lerp(path[i], path[i + 1], s / (float)Steps))).ToList();
        points.Add(path[path.Length - 1]);
        return points.ToArray();
    }

    public static float PathLength(Transform[] path) => PathLength(Points(path));

    /// <summary>
    /// This stub sums straight segment lengths, whereas iTween measures a curve drawn through the
    /// points.
    /// </summary>
    public static float PathLength(Vector3[] path) => Enumerable.Range(1, System.Math.Max(0, path.Length - 1)).Sum(i => Vector3.Distance(path[i - 1], path[i]));

    public static float PathStraightRouteLength(Transform[] path) => PathLength(path);

    public static float[] PathPartialLengths(Transform[] control) => PathPartialLengths(control, Points(control));

    /// <summary>
    /// The length along the path between each pair of consecutive control points.
    /// </summary>
    public static float[] PathPartialLengths(Transform[] control, Vector3[] path)
    {
        return Enumerable.Range(1, System.Math.Max(0, control.Length - 1)).Select(i => getPartialPathLength(path, control[i].position) - getPartialPathLength(path, control[i - 1].position)).ToArray();
    }

    public static float[] PathPartialPercents(Transform[] control) => PathPartialPercents(control, Points(control));

    public static float[] PathPartialPercents(Transform[] control, Vector3[] path)
    {
        float length = PathLength(path);
        return PathPartialLengths(control, path).Select(l => l / length).ToArray();
    }

    public static float getPartialPathLength(Transform[] path, Vector3 point) => getPartialPathLength(Points(path), point);

    /// <summary>
    /// The length along the path up to the path point nearest to the given point.
    /// </summary>
    public static float getPartialPathLength(Vector3[] path, Vector3 point)
    {
        float best = float.MaxValue, length = 0f, result = 0f;
        for (int i = 0; i < path.Length - 1; i++)
        {
            var segment = path[i + 1] - path[i];
            float t = segment.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(point - path[i], segment) / segment.sqrMagnitude) : 0f;
            float distance = Vector3.Distance(path[i] + segment * t, point);
            if (distance < best)
            {
                best = distance;
                result = length + segment.magnitude * t;
            }
            length += segment.magnitude;
        }
        return result;
    }

    public static float getPartialPathLength(Vector3[] path, float percent) => PathLength(path) * percent;

    public static float getPathPointPercent(Transform[] path, Vector3 point) => getPathPointPercent(Points(path), point);

    public static float getPathPointPercent(Vector3[] path, Vector3 point) => getPartialPathLength(path, point) / PathLength(path);

    public static Vector3 PointOnPath(Transform[] path, float percent) => PointOnPath(Points(path), percent);

    /// <summary>
    /// This stub walks the straight segments, while iTween places the point on a curve through the
    /// path.
    /// </summary>
    public static Vector3 PointOnPath(Vector3[] path, float percent)
    {
        float left = PathLength(path) * Mathf.Clamp01(percent);
        for (int i = 0; i < path.Length - 1; i++)
        {
            float segment = Vector3.Distance(path[i], path[i + 1]);
            if (left <= segment && segment > 0f)
            {
                return Vector3.Lerp(path[i], path[i + 1], left / segment);
            }
            left -= segment;
        }
        return path[path.Length - 1];
    }

    /// <summary>
    /// Draws nothing in this stub, unlike iTween, whose DrawPath draws a curved path with Gizmos
    /// when called from OnDrawGizmos.
    /// </summary>
    public static void DrawPath(Transform[] path, Color color)
    {
    }

    public static void DrawPath(Vector3[] path, Color color)
    {
    }

    public static bool nearlyEqualFloats(float a, float b, float epsilon) => Mathf.Abs(a - b) < epsilon;

    public static bool nearlyEqualPointsXZ(Vector3 a, Vector3 b, float epsilon) => nearlyEqualFloats(a.x, b.x, epsilon) && nearlyEqualFloats(a.z, b.z, epsilon);
}
