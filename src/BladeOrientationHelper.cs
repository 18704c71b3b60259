/*
 * Each frame, moves this object to the rear transform's world height when that height is within
 * deadZone of its start height, converted to world space; otherwise it restores the start local
 * position.
 */
using UnityEngine;

public partial class BladeOrientationHelper : MonoBehaviour
{
    [SerializeField] private Transform rearTransform;
    [SerializeField] private float deadZone;
    private Vector3 startPos;

    void Start(){
        startPos = transform.localPosition;
    }

    void Update(){
        if( Mathf.Abs(rearTransform.position.y - transform.parent.transform.TransformPoint(startPos).y) < deadZone)
            transform.position = new Vector3(transform.position.x, rearTransform.position.y, transform.position.z);
        else
            transform.localPosition = startPos;
    }
}
