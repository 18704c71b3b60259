using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// The places on a vehicle where its rotating beacons go.
/// </summary>
public class SelectionRotatingLightContainerDescriptor : MonoBehaviour
{
    public List<Transform> selectionRotatingLightContainers = new List<Transform>();
}
