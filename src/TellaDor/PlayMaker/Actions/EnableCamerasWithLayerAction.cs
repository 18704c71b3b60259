/*
 * Switches on or off the cameras whose culling mask includes the layer named in layerString, using
 * the injected camera service when the state is entered.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("Camera")]
    [Tooltip("Enable instanced cameras with layer into cullingMask in scene")]
    public class EnableCamerasWithLayerAction : FsmStateAction
    {
        public FsmBool enableCamera;
        public FsmString layerString; 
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
            // Finish is reached only when the camera service is present; if it is missing, nothing
            // is changed and the action does not finish.
            if(ObjectUtil.IsNotNull(awsCamera))
            {
                awsCamera.EnableCamerasWithLayer(enableCamera.Value, layerString.Value);
                Finish();
            }            
        }
    }
}
