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

    /// <summary>
    /// Whether the entity has stopped where it stands.
    /// </summary>
    public bool Stop { get; private set; }

    public void StopAnimation()
    {
        Stop = true;
    }

    public void Active(GameObject pool)
    {
        _pool = pool;
        _activeTime = 0;
        Stop = false;
        gameObject.SetActive(true);
    }

    private void Update()
    {
        if (Stop)
        {
            return;
        }
        transform.position += transform.forward * (kmhSpeed / 3.6f * Time.deltaTime);
        _activeTime += Time.deltaTime;
        if (_activeTime >= Autodestroy_time && ObjectUtil.IsNotNull(_pool))
        {
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(_pool.transform, transform);
        }
    }
}
