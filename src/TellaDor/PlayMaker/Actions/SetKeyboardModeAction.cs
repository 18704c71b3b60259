/*
 * Turns on the input layout named after KeyboadMode, but only if at least one of the six listed
 * player inputs is enabled in the input map service. The action finishes on entry either way.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Zenject;
using TellaDor.Services;

namespace TellaDor.PlayMaker.Actions
{
	public class SetKeyboardModeAction : FsmStateAction
	{
        [Inject] IInputMapService _inputMapService;
        public KeyboarMode KeyboadMode;
        public override void OnEnter()
		{
			base.OnEnter();
			if (_inputMapService.IsPlayerEnabled(PlayerInput.Automotive.ToString())
				|| _inputMapService.IsPlayerEnabled(PlayerInput.AutomotiveSB.ToString())
				|| _inputMapService.IsPlayerEnabled(PlayerInput.EventsSIM.ToString())
				|| _inputMapService.IsPlayerEnabled(PlayerInput.EventsSIMSB.ToString())
                || _inputMapService.IsPlayerEnabled(PlayerInput.OnlyBabel.ToString())
				|| _inputMapService.IsPlayerEnabled(PlayerInput.OnlyBabelSB.ToString())
			   )
			{
				// The layout is chosen by the ToString name of the enum value.
				_inputMapService.SetLayoutEnabled(KeyboadMode.ToString());
			}
			Finish();
		}
	}
}
