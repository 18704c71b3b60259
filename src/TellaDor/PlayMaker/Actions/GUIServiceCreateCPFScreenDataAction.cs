/*
 * Creates a fresh CPFScreenData instance from the action's inputs, stores it in PopupDataContainer
 * and finishes on entry.
 */
using HutongGames.PlayMaker;
using TellaDor.HUD.DataObject;
using UnityEngine;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK GUIService")]
    public class GUIServiceCreateCPFScreenDataAction : GUIFsmStateAction
    {
        [UIHint(UIHint.FsmString)]
        public FsmString EventCPFReadName;
        [UIHint(UIHint.FsmString)]
        public FsmString CPFStringContainer;

        [UIHint(UIHint.FsmObject)]
        public FsmObject PopupDataContainer;
        public bool IsStudent;
        
        public override void OnEnter()
        {
            var popupData = ScriptableObject.CreateInstance<CPFScreenData>();
            popupData.CpfReadFsmEventName = EventCPFReadName.Value;
            // This field receives the FSM variable's name, not its value, while the event name
            // above is taken from EventCPFReadName's value.
            popupData.CpfStringContainer = CPFStringContainer.Name;
            popupData.IsStudent = IsStudent;

            PopupDataContainer.Value = popupData;

            Finish();
        }
    }
}
