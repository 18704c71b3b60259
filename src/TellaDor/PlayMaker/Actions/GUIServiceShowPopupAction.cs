using HutongGames.PlayMaker;
using TellaDor.HUD;
using TellaDor.Services;

namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// Shows the popup data held in PopupData; the signal of the button that answers it is sent to
    /// the FSM as the event of the same name.
    /// </summary>
    [ActionCategory("SMK GUIService")]
    public class GUIServiceShowPopupAction : GUIFsmStateAction
    {
        [UIHint(UIHint.FsmObject)]
        public FsmObject PopupData;
        public string PrefabName;
        public POPUP_CLOSE_MODE CloseMode;

        public override void OnEnter()
        {
            guiService.ShowPopup((IPopupData)PopupData.Value, PrefabName, signal =>
            {
                Fsm.Event(signal);
                return true;
            }, CloseMode);
            Finish();
        }
    }
}
