using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD.Prefabs
{
    [ResourceAsset("InstructorScreen")]
    public class InstructorScreenPrefab : IResourceBuilder
    {
        public Object Build()
        {
            return HudPrefabs.Screen<HSCR_InstructorScreen>("InstructorScreen").gameObject;
        }
    }

    /// <summary>
    /// The instructor's events panel: the traffic intensity toggles, each sending its PI action.
    /// </summary>
    [ResourceAsset("InstructorEventsPanel")]
    public class InstructorEventsPanelPrefab : IResourceBuilder
    {
        public Object Build()
        {
            GameObject panel = new GameObject("InstructorEventsPanel", typeof(RectTransform));
            HDES_PI_TrafficIntensity traffic = HudPrefabs.Child(panel.transform, "TrafficIntensity").AddComponent<HDES_PI_TrafficIntensity>();
            ToggleGroup group = traffic.gameObject.AddComponent<ToggleGroup>();
            traffic.noneTrafficButton = Toggle(traffic, group, "TrafficNone", RewiredActions.TrafficNone);
            traffic.fewTrafficButton = Toggle(traffic, group, "TrafficLow", RewiredActions.TrafficLow);
            traffic.mediumTrafficButton = Toggle(traffic, group, "TrafficModerate", RewiredActions.TrafficModerate);
            traffic.manyTrafficButton = Toggle(traffic, group, "TrafficHigh", RewiredActions.TrafficHigh);
            return panel;
        }

        private static Toggle Toggle(Component parent, ToggleGroup group, string name, int actionId)
        {
            GameObject item = HudPrefabs.Child(parent, name);
            Toggle toggle = item.AddComponent<Toggle>();
            toggle.group = group;
            item.AddComponent<HDES_PI_Value>().actionId = actionId;
            return toggle;
        }
    }
}
