using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// An instructor's failure control: the breakdown it triggers on the student's vehicle and the
    /// control that sends it as a PI event.
    /// </summary>
    public class BreakdownSelectable : MonoBehaviour
    {
        public VehicleDynamics.Breakdown.Id breakdown;
        public Selectable component;
    }
}
