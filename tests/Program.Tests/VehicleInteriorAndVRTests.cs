/*
 * Checks how the car's interior and lights respond to camera views, the horn, the light controls
 * and a present VR headset. RearView starts a loaded car session and returns the first rear-view
 * transform from the vehicle's InteriorDescriptor. The horn test looks up HornPad next to that
 * mirror under the same parent. The VR tests set XRDevice.isPresent before the session starts.
 */
using VehicleDynamics;
using TellaDor.Services.VR;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.XR;
using Xunit;

namespace Tests
{
    public class VehicleInteriorAndVRTests : EngineTest
    {
        private Transform RearView()
        {
            StartLoaded(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            Run(2);
            return Resolve<IVehicleService>().MainVehicle.GetComponentInVehicle<InteriorDescriptor>().rearviews[0];
        }

        [Fact]
        public void TheInteriorFollowsTheCameraView()
        {
            var rearView = RearView();
            // In the driving view the mirror sits at local (0, 1.45, 0.6) with no roll. The
            // external camera rolls it 90 degrees about z, and the driving view restores 0.
            Assert.Equal(new Vector3(0f, 1.45f, 0.6f), rearView.localPosition);
            Assert.Equal(0f, rearView.localEulerAngles.z, 3);

            Press("CameraExternal");
            Assert.Equal(90f, rearView.localEulerAngles.z, 3);

            Press("CameraDriving");
            Assert.Equal(0f, rearView.localEulerAngles.z, 3);
        }

        [Fact]
        public void TheHornPadMovesWhileTheHornIsHeld()
        {
            var hornPad = RearView().parent.Find("HornPad");
            // Holding Horn tilts the pad to 10 degrees on x, and releasing it returns the pad to
            // 0.
            Set("Horn", 1f);
            Assert.Equal(10f, hornPad.localEulerAngles.x, 3);
            Set("Horn", 0f);
            Assert.Equal(0f, hornPad.localEulerAngles.x, 3);
        }

        /// <summary>
        /// The flash lights the full beam while held; the bulldozer's rear emergency lights blink
        /// every half second while held.
        /// </summary>
        [Fact]
        public void TheFlashLightsTheFullBeamAndTheEmergencyLightsBlinkWhileHeld()
        {
            StartLoaded(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Bulldozer");
            var lights = Resolve<IVehicleLightsController>();
            var fullBeam = GameObject.Find("FullBeam").GetComponent<Light>();
            var emergency = GameObject.Find("RearEmergency").GetComponent<Light>();
            Press("Ignition");

            // Holding LightBurst must turn on both the controller's full-beam status and the Light
            // component. Releasing it must turn both off.
            Set("LightBurst", 1f, 2);
            Assert.True(lights.GetLightStatus(VehicleLightsController.LightID.FullBeam) && fullBeam.enabled);
            Set("LightBurst", 0f, 2);
            Assert.False(lights.GetLightStatus(VehicleLightsController.LightID.FullBeam) || fullBeam.enabled);

            // The emergency light is on right after the control is held, off 25 steps later and on
            // again after 25 more. Releasing the control clears both the status and the light.
            Set("EmergencyLights", 1f, 2);
            Assert.True(emergency.enabled);
            Run(25);
            Assert.False(emergency.enabled);
            Run(25);
            Assert.True(emergency.enabled);
            Set("EmergencyLights", 0f, 2);
            Assert.False(lights.GetLightStatus(VehicleLightsController.LightID.Emergency) || emergency.enabled);
        }

        [Fact]
        public void InVRTheInteriorStaysWhereItIs()
        {
            XRDevice.isPresent = true;
            var rearView = RearView();
            Press("CameraExternal");
            // With a headset present, the external camera leaves the mirror at the local origin
            // with no roll, unlike the 90-degree roll in the non-VR test.
            Assert.Equal(Vector3.zero, rearView.localPosition);
            Assert.Equal(0f, rearView.localEulerAngles.z, 3);
        }

        [Fact]
        public void WithAutocalibrationTheVRServiceWaitsForThePopupAndThenRecentresTheHead()
        {
            XRDevice.isPresent = true;
            // Enables VR autocalibration through Config. Start is used instead of StartLoaded, and
            // the run stops as soon as AcceptButton appears.
            Config = new[] { "Configuration_Autocalibrate_VR=1" };
            Start(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            RunUntil(() => GameObject.Find("AcceptButton") != null);
            Assert.DoesNotContain("locution_", UnityEngine.UI.UIRenderer.Render());
            var vr = Resolve<ISceneVRService>();
            // While the popup waits, 5 steps leave the service not ready and the recentre count
            // unchanged.
            int recentred = InputTracking.recenterCount;
            Run(5);
            Assert.False(vr.IsServiceReady);
            Assert.Equal(recentred, InputTracking.recenterCount);

            // One step after Accept is clicked, the service is ready, the head has been recentred
            // exactly once and tracking is stationary.
            EventSystem.current.Click("AcceptButton");
            Run(1);
            Assert.True(vr.IsServiceReady);
            Assert.Equal(recentred + 1, InputTracking.recenterCount);
            Assert.Equal(TrackingSpaceType.Stationary, XRDevice.trackingSpaceType);
        }
    }
}
