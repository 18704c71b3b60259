using UnityEngine;
/// <summary>
/// A motorbike's handlebar, which turns with the steering.
/// </summary>
public class HandlebarDescriptor : MonoBehaviour
{
}
