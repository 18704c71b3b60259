using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// A list of the instructor's station: the sessions the simulators host, or the recorded
    /// sessions of the chosen simulator, one row (the RowPrefab widget) each under Rows.
    /// </summary>
    public class HDES_PI_SimulatorList : AbstractHComponentDescriptor
    {
        public Transform Rows;
        public string RowPrefab;
        public bool Replays;
    }
}
