/*
 * When the instructor's input event fires, this logs the inspector-set Intensity and copies it
 * straight to the injected traffic service.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// The instructor's action sets the traffic intensity.
    /// </summary>
    [ActionCategory("Traffic")]
    public class SetTrafficIntensityAction : PIEventAction
    {
        public float Intensity;

        [Inject] private ITrafficService _trafficService;

        protected override void OnPressed(InputEventData eventData)
        {
            Debug.Log("[PI] traffic intensity " + Intensity);
            // The value is passed unchanged; this action checks no range.
            _trafficService.TrafficIntensity = Intensity;
        }
    }
}
