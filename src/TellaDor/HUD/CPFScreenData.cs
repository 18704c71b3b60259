using UnityEngine;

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
}
