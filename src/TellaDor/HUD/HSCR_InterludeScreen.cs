/*
 * Messaging-capable screen that always shows the monitor background with mat_background_lines.
 * InterludeData is a PopUpData subtype with no members of its own.
 */
namespace TellaDor.HUD
{
    public class HSCR_InterludeScreen : AbstractHScreenWithMessagingSupport
    {
        public override void ShowScreen(object screenData)
        {
            base.ShowScreen(screenData);
        }

        public override bool MustShowMonitorBackground() { return true; }

        public override string GetMaterialBackgroundName() { return "mat_background_lines"; }
    }

    public class InterludeData : PopUpData
    {
    }
}
