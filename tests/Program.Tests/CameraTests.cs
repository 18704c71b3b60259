/*
 * Checks the camera service's view switching, its VR offset rule, ceiling detection, tunnel shadow
 * distance and tree culling for the circuit car. StartCamera starts the scenario and steps the
 * engine until the service reports ready, so every test works with a fully set-up camera. PivotOf
 * reads the Id of the Pivot component on the main camera's parent, which names the current view.
 * Each button is pressed through the base test's input names, and its result is read straight
 * after.
 */
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Services.AWSCamera;
using TellaDor.SimulatorModes;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CameraTests : EngineTest
    {
        private IAWSCameraService StartCamera()
        {
            Start(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            var cameras = Resolve<IAWSCameraService>();
            RunUntil(() => cameras.IsServiceReady);
            return cameras;
        }

        private static string PivotOf(IAWSCameraService cameras) => cameras.MainCamera.parent.GetComponent<Pivot>().Id;

        [Fact]
        public void TheDrivingCameraSitsInTheVehicleAndAButtonSwitchesTheView()
        {
            var cameras = StartCamera();
            var changes = new List<PIVOT_TYPE>();
            // Records every pivot change so the test can check that one press gives exactly one
            // EXTERNAL change.
            cameras.OnCameraPivotChanged += (camera, pivot, type) => changes.Add(type);

            Assert.Equal("Driver", PivotOf(cameras));
            // The driving view is parented inside the spawned car.
            Assert.Equal("Car(Clone)", cameras.MainCamera.root.name);

            Press("CameraExternal");

            Assert.Equal("Rear", PivotOf(cameras));
            Assert.Equal(new[] { PIVOT_TYPE.EXTERNAL }, changes);
        }

        [Fact]
        public void ExternalViewsCycleAndTheDrivingButtonGoesBackToTheFirstPivotWithItsOffset()
        {
            var cameras = StartCamera();
            var views = new List<string>();
            for (int i = 0; i < 3; i++)
            {
                Press("CameraExternal");
                views.Add(PivotOf(cameras));
            }
            Assert.Equal(new[] { "Rear", "Side", "Front" }, views);
            // After three presses the Front pivot sits at local (0, 2.5, 6); the driving button
            // then gives Driver with its own offset (-0.35, 1.2, 0.1).
            Assert.Equal(new Vector3(0f, 2.5f, 6f), cameras.MainCamera.localPosition);

            Press("CameraDriving");
            Assert.Equal("Driver", PivotOf(cameras));
            Assert.Equal(new Vector3(-0.35f, 1.2f, 0.1f), cameras.MainCamera.localPosition);
        }

        [Fact]
        public void TheExternalViewButtonsTakeTheVehiclesExternalViewsByTheirPlace()
        {
            var cameras = StartCamera();

            // The numbered buttons pick a view by its place in the list rather than cycling: 8
            // gives FrontLeft, and 1 gives Rear at (0, 2.5, -6).
            Press("CameraExternal8");
            Assert.Equal("FrontLeft", PivotOf(cameras));
            Press("CameraExternal1");
            Assert.Equal("Rear", PivotOf(cameras));
            Assert.Equal(new Vector3(0f, 2.5f, -6f), cameras.MainCamera.localPosition);
        }

        [Fact]
        public void TheVROffsetIsTakenOnlyWhenThePivotOverridesItAndAHeadsetIsPresent()
        {
            // PositionOffset gives positionOffsetVR only while OverrideVr is true and a headset is
            // present; if either is missing it gives positionOffset.
            var info = new PivotTypeIsUsed(PIVOT_TYPE.DRIVING, true) { positionOffset = Vector3.one, positionOffsetVR = Vector3.up };
            UnityEngine.XR.XRDevice.isPresent = true;
            Assert.Equal(Vector3.one, info.PositionOffset);

            info.OverrideVr = true;
            Assert.Equal(Vector3.up, info.PositionOffset);
            UnityEngine.XR.XRDevice.isPresent = false;
            Assert.Equal(Vector3.one, info.PositionOffset);
        }

        [Fact]
        public void TheCameraTellsWhenItGoesUnderACeiling()
        {
            var cameras = StartCamera();
            var ceiling = new List<bool>();
            cameras.OnCeilingChanged += ceiling.Add;

            var roof = new GameObject("Roof").AddComponent<BoxCollider>();
            // The roof 5 m above the camera must raise exactly one true, and destroying it exactly
            // one false, with no repeats while nothing changes.
            roof.transform.position = cameras.MainCamera.position + new Vector3(0f, 5f, 0f);
            Run(2);
            Object.Destroy(roof.gameObject);
            Run(2);

            Assert.Equal(new[] { true, false }, ceiling);
        }

        [Fact]
        public void ATunnelsMouthsSwitchTheShadowsAsTheCameraGoesThrough()
        {
            var cameras = StartCamera();
            RunUntil(() => Resolve<IOrchestrator>().OrchestratorReady);
            var car = cameras.MainCamera.root;
            var distances = new List<float>();
            // The car is moved, not driven, to z 300, 350 and 400; the first two positions give a
            // shadow distance of 30 and the last gives 150.
            foreach (var z in new[] { 300f, 350f, 400f })
            {
                car.position = new Vector3(0f, 0f, z);
                Run(3);
                distances.Add(QualitySettings.shadowDistance);
            }
            Assert.Equal(new[] { 30f, 30f, 150f }, distances);
        }

        [Fact]
        public void TheTreesAreCulledForTheCameraOfEachNewView()
        {
            var cameras = StartCamera();
            RunUntil(() => Resolve<IOrchestrator>().OrchestratorReady);
            var trees = Object.FindObjectOfType<QP.TreeSystem.TreeSystemController>();
            RunUntil(() => trees.Cameras.Count > 0, 200);
            // The tree system culls for the environment cameras of the current logic camera.
            Assert.Equal(cameras.MainLogicCamera.EnvironmentCameras, trees.Cameras);

            Press("CameraExternal");
            // Switching view clears the tree system's camera list at once; the list must fill
            // again within the RunUntil bound.
            Assert.Empty(trees.Cameras);
            RunUntil(() => trees.Cameras.Count > 0, 200);
        }
    }
}
