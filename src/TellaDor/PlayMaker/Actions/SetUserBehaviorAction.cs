/*
 * Each press forwards one instructor-chosen driver state to the injected camera service: the
 * breathalyzer level when one is set, otherwise the tiredness level.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using TellaDor.Services.AWSCamera;
using UnityEngine;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// The instructor's action sets the driver's breathalyzer or tiredness level on the main camera.
    /// </summary>
    [ActionCategory("Camera")]
    public class SetUserBehaviorAction : PIEventAction
    {
        /// <summary>
        /// A null Breathalyzer is what sends a press to the Tiredness branch.
        /// </summary>
        public BreathalyzerLevel? Breathalyzer;
        public TirednessLevel? Tiredness;

        [Inject] private IAWSCameraService _cameraService;

        protected override void OnPressed(InputEventData eventData)
        {
            // Breathalyzer wins when both are set, so Tiredness is used only when Breathalyzer is
            // null.
            if (Breathalyzer.HasValue)
            {
                Debug.Log("[PI] breathalyzer " + Breathalyzer.Value);
                _cameraService.OnBreathalyerLevel(Breathalyzer.Value);
            }
            else
            {
                Debug.Log("[PI] tiredness " + Tiredness.Value);
                _cameraService.OnTirednessLevel(Tiredness.Value);
            }
        }
    }
}
