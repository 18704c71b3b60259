/*
 * Screen fixed to monitor index 2 that never shows the monitor background, with material
 * mat_background_lines.
 */
namespace TellaDor.HUD
{
    public class HSCR_ReplayButtonsScreen : AbstractHScreen
    {
        public override int GetMonitorIndexForThisScreen()
        {
            return 2;
        }

        public override bool MustShowMonitorBackground()
        {
            return false;
        }

        public override string GetMaterialBackgroundName() { return "mat_background_lines"; }
    }
}
