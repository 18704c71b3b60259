using TellaDor.Services;
using UnityEngine;

/// <summary>
/// A pedestrian, animal or cyclist that crosses the road ahead at its speed and, after the
/// lifetime, goes back to its pool.
/// </summary>
public class CrossingEntityMovement : MonoBehaviour
{
    public static float Autodestroy_time = 15f;

    public TCrossingEntityType Type;
    public float kmhSpeed = 5f;

    private GameObject _pool;
    private float _activeTime;

    public void Active(GameObject pool)
    {
        _pool = pool;
        _activeTime = 0;
        gameObject.SetActive(true);
    }

    private void Update()
    {
        transform.position += transform.forward * (kmhSpeed / 3.6f * Time.deltaTime);
        _activeTime += Time.deltaTime;
        if (_activeTime >= Autodestroy_time && ObjectUtil.IsNotNull(_pool))
        {
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(_pool.transform, transform);
        }
    }
}
