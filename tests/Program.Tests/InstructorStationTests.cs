using TellaDor.Services;
using TellaDor.Services.AWSCamera;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests
{
    public class InstructorStationTests : EngineTest
    {
        private IAWSPIPOCameraService StartReplay()
        {
            StartLoaded(Mode.Replay, "ReplayFilePath=" + ReplayFile("SCENARIO=Circuit", "VEHICLE_TYPE=Car", "SESSION_TIME=60"));
            return Resolve<IAWSPIPOCameraService>();
        }

        private static string PivotOf(ILogicCamera camera) => ((LogicCamera)camera).Pivot?.Id;

        private static void Click(string name)
        {
            EventSystem.current.Click(name);
            EngineLoop.Run(1);
        }

        [Fact]
        public void ACircuitReplayLoadsWithBothCamerasOnTheStudentsSeatTheInstructorsWiderThroughItsPivotOverride()
        {
            var cameras = StartReplay();

            Assert.Same(cameras.PICamera, Resolve<IAWSCameraService>().MainLogicCamera);
            Assert.Equal("Driver", PivotOf(cameras.PICamera));
            Assert.Equal("Driver", PivotOf(cameras.POLogicCamera));
            Assert.Equal("PIDriverCameraSetting", ((LogicCamera)cameras.PICamera).Setting.name);
            Assert.Equal(CAMERA_BEHAVIOUR.SIM_DRIVER_DETACHED, ((LogicCamera)cameras.PICamera).Behaviour);
            Assert.Equal(LOGIC_CAMERAS.PO, ((LogicCamera)cameras.POLogicCamera).Setting.CameraType);
        }

        [Fact]
        public void TheCameraButtonsMoveTheInstructorsCameraTheCloneViewMovesBothAndTheObserversButtonEndsIt()
        {
            var cameras = StartReplay();
            Input.SetKey(KeyCode.F2, true);
            EngineLoop.Run(1);
            Input.SetKey(KeyCode.F2, false);

            Click("CameraStudentExternal");
            Assert.Equal("Rear", PivotOf(cameras.PICamera));
            Assert.Equal("Driver", PivotOf(cameras.POLogicCamera));
            Assert.Equal(LOGIC_CAMERAS.PI_EXTERNAL, ((LogicCamera)cameras.PICamera).Setting.CameraType);

            Click("CameraClone");
            Click("CameraStudentExternal");
            Assert.True(cameras.CloneView);
            Assert.Equal("Side", PivotOf(cameras.PICamera));
            Assert.Equal("Side", PivotOf(cameras.POLogicCamera));

            Click("ObserverStudentExternal");
            Assert.False(cameras.CloneView);
            Assert.False(GameObject.Find("CameraClone").GetComponent<UnityEngine.UI.Toggle>().isOn);
            Assert.Equal("Rear", PivotOf(cameras.POLogicCamera));
            Assert.Equal("Side", PivotOf(cameras.PICamera));

            Click("CameraFree");
            Assert.Null(cameras.PICamera.CameraGameObject.transform.parent);
            Assert.Equal(new Vector3(0f, 10f, -15f), cameras.PICamera.CameraGameObject.transform.position);

            Click("CameraStudentDriving");
            Assert.Equal("Driver", PivotOf(cameras.PICamera));
        }
    }
}
