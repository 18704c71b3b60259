using UnityEngine;
/// <summary>
/// The lights that sit on a motorbike's handlebar and turn with it.
/// </summary>
public class HandlebarElementsDescriptor : MonoBehaviour
{
    public Transform[] elements = new Transform[0];
}
