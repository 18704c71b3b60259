/*
 * Screen fixed to monitor index 0 that always shows the monitor background with the mat_background
 * material.
 */
namespace TellaDor.HUD {
    using UnityEngine;
    using UnityEngine.EventSystems;
    
    public class HSCR_SocratesAndTelemetryScreen : AbstractHScreen {

		public override int GetMonitorIndexForThisScreen()
		{
			return 0;
		}

        public override bool MustShowMonitorBackground() { return true; }

        public override string GetMaterialBackgroundName() { return "mat_background"; }
	}
}
