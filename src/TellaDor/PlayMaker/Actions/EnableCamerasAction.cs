/*
 * Switches the scene's cameras on or off through the injected camera service when the state is
 * entered, using the value of enableCamera.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("Camera")]
    [Tooltip("Enable instanced cameras in scene")]
    public class EnableCamerasAction : FsmStateAction
    {
        public FsmBool enableCamera;
        IAWSCameraService awsCamera;
        ISimulatorModes simulatorMode;

        [Inject]
        public void Init(IAWSCameraService pawsCamera, ISimulatorModes simulatorMode)
        {
            awsCamera = pawsCamera;
            this.simulatorMode = simulatorMode;
        }

        public override void OnEnter()
        {
            // Finish is called only when the camera service was injected; without it the action
            // stays active in its state.
            if(ObjectUtil.IsNotNull(awsCamera))
            {
                awsCamera.EnableCameras(enableCamera.Value);
                Finish();
            }            
        }
    }
}
