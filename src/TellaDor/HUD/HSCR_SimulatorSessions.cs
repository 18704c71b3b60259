/*
 * Screen on monitor index 1 whose monitor background follows the public showMonitor field, off by
 * default, with material mat_background.
 */
namespace TellaDor.HUD {
    using UnityEngine;
    using UnityEngine.EventSystems;

    public class HSCR_SimulatorSessions : AbstractHScreen {

        public bool showMonitor = false;

        public override bool MustShowMonitorBackground() { return showMonitor; }
        public override string GetMaterialBackgroundName() { return "mat_background"; }

        public override int GetMonitorIndexForThisScreen()
        {
            return 1;
        }
    }
}
