/*
 * Builds a replay list row in code: a RectTransform root carrying the replay row component, whose
 * five text fields and load button each sit on a named object from HudPrefabs.Child, and whose
 * background image sits on the root.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD.Prefabs
{
    /// <summary>
    /// A recorded session's row: when, the student, the scenery and vehicle, and the button that
    /// downloads and opens it.
    /// </summary>
    [ResourceAsset("ReplayRow")]
    public class ReplayRowPrefab : IResourceBuilder
    {
        public Object Build()
        {
            // Passing RectTransform gives the root a UI transform from the start, instead of a
            // plain Transform.
            GameObject row = new GameObject("ReplayRow", typeof(RectTransform));
            HFsmPIReplays replay = row.AddComponent<HFsmPIReplays>();
            replay.dateText = HudPrefabs.Child(replay, "Date").AddComponent<Text>();
            replay.hourText = HudPrefabs.Child(replay, "Hour").AddComponent<Text>();
            replay.studentNameText = HudPrefabs.Child(replay, "Student").AddComponent<Text>();
            replay.sceneText = HudPrefabs.Child(replay, "Scene").AddComponent<Text>();
            replay.vehicleText = HudPrefabs.Child(replay, "Vehicle").AddComponent<Text>();
            replay.loadReplayButton = HudPrefabs.Child(replay, "Load").AddComponent<Button>();
            replay.backgroundImage = row.AddComponent<Image>();
            return row;
        }
    }
}
