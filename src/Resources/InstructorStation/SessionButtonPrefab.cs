/*
 * Builds one session row in code. An HFsmPISessionButton goes on the row root, and each text,
 * button and status image it uses is created as a named child and assigned to its field.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD.Prefabs
{
    /// <summary>
    /// A session row: the simulator's state, serial number, address and student, the button that
    /// joins its session and the one that lists its replays.
    /// </summary>
    [ResourceAsset("SessionButton")]
    public class SessionButtonPrefab : IResourceBuilder
    {
        public Object Build()
        {
            GameObject row = new GameObject("SessionButton", typeof(RectTransform));
            HFsmPISessionButton session = row.AddComponent<HFsmPISessionButton>();
            // The FSM event name is the same as the name of the join button's child.
            session.fsmEvent = "Join";
            session.stateText = HudPrefabs.Child(session, "State").AddComponent<Text>();
            session.serialNumberText = HudPrefabs.Child(session, "SerialNumber").AddComponent<Text>();
            session.ipText = HudPrefabs.Child(session, "Address").AddComponent<Text>();
            session.userNameText = HudPrefabs.Child(session, "Student").AddComponent<Text>();
            session.conectButton = HudPrefabs.Child(session, "Join").AddComponent<Button>();
            session.loadReplayButton = HudPrefabs.Child(session, "Replays").AddComponent<Button>();
            // Both status images are created side by side; nothing here chooses which one shows.
            session.activeStatusImage = HudPrefabs.Child(session, "Active").AddComponent<Image>();
            session.deactiveStatusImage = HudPrefabs.Child(session, "Inactive").AddComponent<Image>();
            // The background Image goes on the row root itself, the only piece not made as a
            // child.
            session.backgroundImage = row.AddComponent<Image>();
            return row;
        }
    }
}
