using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// A weather choice of the instructor's environment panel: its control, in a slot of its own.
    /// </summary>
    public class EnvironmentSelectable : MonoBehaviour
    {
        public Selectable component;
    }
}
