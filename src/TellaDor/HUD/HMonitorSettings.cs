using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// The monitor settings that the monitor settings popup edits.
    /// </summary>
    public class HMonitorSettings : MonoBehaviour
    {
    }
}
