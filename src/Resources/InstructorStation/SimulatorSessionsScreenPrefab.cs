/*
 * Builds the instructor station's sessions screen: a titled screen holding a simulator list whose
 * rows, placed under its Rows child, are made from the SessionButton prefab.
 */
using UnityEngine;

namespace TellaDor.HUD.Prefabs
{
    /// <summary>
    /// The instructor's station's first screen: the sessions the simulators host.
    /// </summary>
    [ResourceAsset("SimulatorSessionsScreen")]
    public class SimulatorSessionsScreenPrefab : IResourceBuilder
    {
        public Object Build()
        {
            HSCR_SimulatorSessions screen = HudPrefabs.Screen<HSCR_SimulatorSessions>("SimulatorSessionsScreen");
            HudPrefabs.Label(screen, "Title", "Locution_Sessions");
            HDES_PI_SimulatorList sessions = HudPrefabs.Child(screen, "Sessions").AddComponent<HDES_PI_SimulatorList>();
            sessions.Rows = HudPrefabs.Child(sessions, "Rows").transform;
            // Replays is left unset here, while the replays screen sets it on the same list type.
            sessions.RowPrefab = "SessionButton";
            return screen.gameObject;
        }
    }
}
