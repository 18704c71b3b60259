/*
 * Screen whose monitor background follows the public ShowMonitorBackground field, off by default,
 * with material mat_background_lines.
 */
namespace TellaDor.HUD
{
    public class HSCR_ResultsScreen : AbstractHScreen {
        
        public bool ShowMonitorBackground = false;

        public override bool MustShowMonitorBackground()
        {
            return ShowMonitorBackground;
        }

        public override string GetMaterialBackgroundName() { return "mat_background_lines"; }
    }
}
