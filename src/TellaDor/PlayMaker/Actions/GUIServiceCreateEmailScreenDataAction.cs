/*
 * Creates a new EmailScreenData instance that carries only the IsStudent flag, stores it in
 * PopupDataContainer and finishes on entry.
 */
using HutongGames.PlayMaker;
using TellaDor.HUD.DataObject;
using UnityEngine;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK GUIService")]
    public class GUIServiceCreateEmailScreenDataAction : GUIFsmStateAction
    {
        [UIHint(UIHint.FsmObject)]
        public FsmObject PopupDataContainer;
        public bool IsStudent;
        
        public override void OnEnter()
        {
            var popupData = ScriptableObject.CreateInstance<EmailScreenData>();
            popupData.IsStudent = IsStudent;

            PopupDataContainer.Value = popupData;

            Finish();
        }
    }
}
