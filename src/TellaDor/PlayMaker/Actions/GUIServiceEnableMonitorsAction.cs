/*
 * Turns the GUI monitors on or off as set by enable, but only when the VR service's IsVR check
 * passes. The action finishes either way.
 */
using HutongGames.PlayMaker;
using TellaDor.Services.VR;
using Zenject;
namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK GUIService")]
    public class GUIServiceEnableMonitorsAction : GUIFsmStateAction
    {
        public bool enable;
        [Inject] IGlobalVRService vrService;
        public override void OnEnter()
        {
            base.OnEnter();
            if (vrService.IsVR()) guiService.EnableMonitors(enable);
            Finish();
        }
    }
}
