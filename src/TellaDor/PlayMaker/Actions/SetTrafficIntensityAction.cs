using HutongGames.PlayMaker;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// While the state is active, the instructor's input action sets the traffic intensity.
    /// </summary>
    [ActionCategory("Traffic")]
    public class SetTrafficIntensityAction : FsmStateAction
    {
        public int ActionId;
        public float Intensity;

        [Inject] private IInputService _inputService;
        [Inject] private ITrafficService _trafficService;

        public override void OnEnter()
        {
            _inputService.SubscribeButtonPressed(OnPressed, ActionId);
        }

        public override void OnExit()
        {
            _inputService.UnsubscribeButtonPressed(OnPressed, ActionId);
        }

        private void OnPressed(InputEventData eventData)
        {
            Debug.Log("[PI] traffic intensity " + Intensity);
            _trafficService.TrafficIntensity = Intensity;
        }
    }
}
