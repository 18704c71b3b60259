using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The vehicle's interior items laid out per camera view: its rear-view mirrors.
/// </summary>
public class InteriorDescriptor : MonoBehaviour
{
    public List<Transform> rearviews;
}
