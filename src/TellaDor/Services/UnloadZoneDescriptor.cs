using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Marks where the scenery's unload zone is.
    /// </summary>
    public class UnloadZoneDescriptor : MonoBehaviour
    {
    }
}
