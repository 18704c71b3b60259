using TellaDor.Services.Orchestrator;
using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// Data for the loading screen: the orchestrator whose progress it shows.
    /// </summary>
    public class GlobalOrchestratorScreenData
    {
        public GlobalOrchestratorFromList GlobalOrchestrator;
    }

    /// <summary>
    /// The monitor settings that the monitor settings popup edits.
    /// </summary>
    public class HMonitorSettings : MonoBehaviour
    {
    }
}

namespace TellaDor.HUD.DataObject
{
    /// <summary>
    /// Data for the CPF reading screen: the FSM event to raise once read and the FSM variable
    /// that takes the CPF.
    /// </summary>
    public class CPFScreenData : ScriptableObject
    {
        public string CpfReadFsmEventName;
        public string CpfStringContainer;
        public bool IsStudent;
    }

    public class EmailScreenData : ScriptableObject
    {
        public bool IsStudent;
    }
}

namespace TellaDor.Util
{
    /// <summary>
    /// Where a button sits in a group, which picks its sprites.
    /// </summary>
    public enum BUTTON_POSITION_SPRITE
    {
        ALONE,
        FIRST,
        CENTER,
        LAST
    }
}
