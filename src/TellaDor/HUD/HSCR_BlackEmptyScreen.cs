/*
 * Screen that always requests the monitor background with material name mat_background.
 */
namespace TellaDor.HUD
{
    public class HSCR_BlackEmptyScreen : AbstractHScreen
    {
        public override bool MustShowMonitorBackground() { return true; }
        public override string GetMaterialBackgroundName() { return "mat_background"; }
    }
}
