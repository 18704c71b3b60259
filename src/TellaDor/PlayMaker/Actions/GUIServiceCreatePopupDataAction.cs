/*
 * Builds a PopUpData from the Title and Message strings, stores it in PopupDataContainer and
 * finishes on entry.
 */
using HutongGames.PlayMaker;
using TellaDor.HUD;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK GUIService")]
    public class GUIServiceCreatePopupDataAction : GUIFsmStateAction
    {
        [UIHint(UIHint.Variable)]
        public string Title;
        [UIHint(UIHint.Variable)]
        public string Message;

        public FsmObject PopupDataContainer;
        
        public override void OnEnter()
        {
            // Title and Message are plain strings set on the action, not FSM variables, so they
            // are fixed for each action instance.
            var popupData = new PopUpData()
            {
                title = Title,
                message = Message
            };

            PopupDataContainer.Value = popupData;

            Finish();
        }
    }
}
