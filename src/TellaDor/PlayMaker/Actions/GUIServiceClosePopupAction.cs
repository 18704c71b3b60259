/*
 * Closes either the most recent popup or all popups through the GUI service, chosen by CloseMode,
 * and then finishes.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK GUIService")]
    public class GUIServiceClosePopupAction : GUIFsmStateAction
    {
        public POPUP_CLOSE_MODE CloseMode;

        public override void OnEnter()
        {
            base.OnEnter();

            switch (CloseMode)
            {
                case POPUP_CLOSE_MODE.LAST:
                    guiService.CloseLastPopup();
                    break;
                case POPUP_CLOSE_MODE.ALL:
                    guiService.CloseAllPopups();
                    break;
                // Any CloseMode value other than LAST or ALL falls back to closing only the last
                // popup.
                default:
                    guiService.CloseLastPopup();
                    break;
            }

            Finish();
        }
    }
}
