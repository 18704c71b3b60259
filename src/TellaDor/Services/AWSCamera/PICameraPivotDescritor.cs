using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    /// <summary>
    /// Marks the part of a vehicle that the instructor's cameras look at: its first child.
    /// </summary>
    public class PICameraPivotDescritor : MonoBehaviour
    {
    }
}
