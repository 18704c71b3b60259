/*
 * Builds the instructor station's replays screen: a titled screen holding a simulator list whose
 * rows are made from the ReplayRow prefab, with the list flagged to show replays.
 */
using UnityEngine;

namespace TellaDor.HUD.Prefabs
{
    /// <summary>
    /// The recorded sessions of the simulator chosen.
    /// </summary>
    [ResourceAsset("SimulatorReplaysScreen")]
    public class SimulatorReplaysScreenPrefab : IResourceBuilder
    {
        public Object Build()
        {
            HSCR_SimulatorReplays screen = HudPrefabs.Screen<HSCR_SimulatorReplays>("SimulatorReplaysScreen");
            HudPrefabs.Label(screen, "Title", "Locution_Replays");
            HDES_PI_SimulatorList replays = HudPrefabs.Child(screen, "Replays").AddComponent<HDES_PI_SimulatorList>();
            replays.Rows = HudPrefabs.Child(replays, "Rows").transform;
            replays.RowPrefab = "ReplayRow";
            // The sessions screen builds this same list type without setting this flag.
            replays.Replays = true;
            return screen.gameObject;
        }
    }
}
