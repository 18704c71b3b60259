/*
 * Builds on the general instructor events panel: it adds an HDES_PI_Bus to a new Passengers child
 * and wires four toggles, one per request kind and passenger type, plus a release button. Each of
 * these objects also gets an HDES_PI_Value carrying its action id, and the bus component stores
 * the toggle or button for each.
 */
using TellaDor.Services.Passengers;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD.Prefabs
{
    /// <summary>
    /// A bus's events panel: the instructor's events panel with the passengers' stop and boarding
    /// requests (StopRequestCommon, UploadRequestHandicapped…), each in a slot of its own, and
    /// the release of them all (ReleasePassengersRequests), each sending its PI action.
    /// </summary>
    [ResourceAsset("BusInstructorEventsPanel")]
    public class BusInstructorEventsPanelPrefab : IResourceBuilder
    {
        public Object Build()
        {
            var panel = (GameObject)new InstructorEventsPanelPrefab().Build();
            panel.name = "BusInstructorEventsPanel";
            // HudPrefabs.Child always creates a new object, so this Passengers child is made here
            // under the built panel.
            HDES_PI_Bus bus = HudPrefabs.Child(panel.transform, "Passengers").AddComponent<HDES_PI_Bus>();
            bus.StopRequestedForCommonSelectable = Request(bus, "StopRequest", PassengerType.Common, RewiredActions.StopRequest(PassengerType.Common));
            bus.StopRequestedForHandicappedSelectable = Request(bus, "StopRequest", PassengerType.Handicapped, RewiredActions.StopRequest(PassengerType.Handicapped));
            bus.UploadRequestedForCommonSelectable = Request(bus, "UploadRequest", PassengerType.Common, RewiredActions.UploadRequest(PassengerType.Common));
            bus.UploadRequestedForHandicappedSelectable = Request(bus, "UploadRequest", PassengerType.Handicapped, RewiredActions.UploadRequest(PassengerType.Handicapped));
            // The release button sits directly under the bus object, without a slot.
            GameObject release = HudPrefabs.Child(bus, "ReleasePassengersRequests");
            release.AddComponent<HDES_PI_Value>().actionId = RewiredActions.ReleasePassengersRequests;
            bus.ReleaseRequestsSelectable = release.AddComponent<Button>();
            return panel;
        }

        private static Selectable Request(Component bus, string kind, PassengerType type, int actionId)
        {
            string name = RewiredActions.Name(kind, type);
            // Each request is nested bus → nameSlot → name, with the name taken from
            // RewiredActions.Name(kind, type), so a common and a handicapped request of one kind
            // get separate slots.
            GameObject item = HudPrefabs.Child(HudPrefabs.Child(bus, name + "Slot").transform, name);
            item.AddComponent<HDES_PI_Value>().actionId = actionId;
            return item.AddComponent<Toggle>();
        }
    }
}
