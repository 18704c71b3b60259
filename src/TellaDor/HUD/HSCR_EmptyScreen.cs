/*
 * Placeholder screen whose lifecycle overrides have empty bodies, so initializing, showing, hiding
 * and stacking do nothing. No descriptors are read and no components are registered. It has no
 * default or last-in-screen selection, always asks for the mat_background monitor background and
 * always targets monitor index 1.
 */
namespace TellaDor.HUD {
    using UnityEngine;

    public class HSCR_EmptyScreen : AbstractHScreen {

		#region Public Functions

        public override GameObject defaultSelectedObjectInScreen { get { return null; } }
        public override GameObject lastSelectedObjectInScreen { get { return null; } }

        public override void InitializeScreen()
		{
		}

		public override void ShowScreen(object screenData)
		{

		}


		public override void HideScreen()
		{

		}

		public override void GoBack()
		{
		}

		public override void GoFront()
		{
		}

        [System.Obsolete]
        public override bool MustShowStudentInfo()
        {
            return false;
        }
        #endregion

        public override bool MustShowMonitorBackground(){ return true; }

        public override string GetMaterialBackgroundName() { return "mat_background"; }

        public override void RegisterComponent(IHComponent component)
        {
        }

        public override int GetMonitorIndexForThisScreen()
        {
            return 1;
        }
    }
}
