/*
 * Screen fixed to monitor index 1 that never shows the monitor background and reports
 * mat_background as its material.
 */
namespace TellaDor.HUD
{
    public class HSCR_InGamePIScreen : AbstractHScreen
    {
        public override int GetMonitorIndexForThisScreen()
        {
            return 1;
        }

        public override bool MustShowMonitorBackground()
        {
            return false;
        }

        public override string GetMaterialBackgroundName() { return "mat_background"; }
    }
}
