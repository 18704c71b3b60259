using System.Linq;
using TellaDor.Services;
using TellaDor.Services.AWSCamera;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VehicleDynamics;
using Xunit;
using Zenject;

namespace Tests
{
    public class InstructorStationTests : EngineTest
    {
        private IAWSPIPOCameraService StartReplay()
        {
            StartLoaded(Mode.Replay, "ReplayFilePath=" + ReplayFile("SCENARIO=Circuit", "VEHICLE_TYPE=Car", "SESSION_TIME=60"));
            return Resolve<IAWSPIPOCameraService>();
        }

        private void StartInstructorScreen(Mode mode, params string[] parameters)
        {
            StartLoaded(mode, parameters);
            Input.SetKey(KeyCode.F2, true);
            Run(1);
            Input.SetKey(KeyCode.F2, false);
            Run(1);
        }

        private static bool IsOn(string toggle) => GameObject.Find(toggle).GetComponent<Toggle>().isOn;

        private static string PivotOf(ILogicCamera camera) => ((LogicCamera)camera).Pivot?.Id;

        private static void Click(string name)
        {
            EventSystem.current.Click(name);
            Run(1);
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
        public void AReplayShowsItsExercisesWeatherAndDaytimeAndKeepsOnlyItsCameras()
        {
            StartInstructorScreen(Mode.Replay, "ReplayFilePath=" + ReplayFile("SCENARIO=Circuit", "VEHICLE_TYPE=Car", "SESSION_TIME=60", "WEATHER=SNOW", "WEATHER_INTENSITY=HIGH", "DAYTIME=NIGHT"));

            Assert.True(IsOn("WeatherSnow") && IsOn("DaytimeNight") && IsOn("IntensityHigh"));
            Assert.Equal("SNOW HIGH", EnviroSkyMgr.instance.currentWeatherPreset.Name);
            Assert.NotNull(GameObject.Find("CameraFree"));
            Assert.Null(GameObject.Find("BreakdownEngineFailure"));
            Assert.Null(GameObject.Find("CamStreaming"));
        }

        [Fact]
        public void ATrucksReplayOpensWithItsDashboardsLampsDark()
        {
            StartInstructorScreen(Mode.Replay, "ReplayFilePath=" + ReplayFile("SCENARIO=Circuit", "VEHICLE_TYPE=Truck", "SESSION_TIME=60"),
                "TelemetryFilePath=" + System.IO.Path.Combine(System.AppContext.BaseDirectory, "Data", "Telemetry.csv"));

            Assert.Equal(0f, Object.FindObjectOfType<TellaDor.HUD.HDES_TP_RetarderAbsAsrOthers>().HandBrake.color.a);
        }

        [Fact]
        public void ABusReplaysInstructorScreenHasItsPassengersRequests()
        {
            StartInstructorScreen(Mode.Replay, "ReplayFilePath=" + ReplayFile("SCENARIO=Circuit", "VEHICLE_TYPE=Bus", "SESSION_TIME=60"));

            Click("StopRequestCommon");
            Assert.True(IsOn("StopRequestCommon"));
            Assert.False(GameObject.Find("StopRequestCommon").GetComponent<TellaDor.HUD.HCOM_PI_Value>().enabled);
        }

        [Fact]
        public void TheCameraButtonsMoveTheInstructorsCameraTheCloneViewMovesBothAndTheObserversButtonEndsIt()
        {
            StartInstructorScreen(Mode.Replay, "ReplayFilePath=" + ReplayFile("SCENARIO=Circuit", "VEHICLE_TYPE=Car", "SESSION_TIME=60"));
            var cameras = Resolve<IAWSPIPOCameraService>();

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
            Assert.False(IsOn("CameraClone"));
            Assert.Equal("Front", PivotOf(cameras.POLogicCamera));
            Assert.Equal("Side", PivotOf(cameras.PICamera));

            Click("CameraFree");
            Assert.Null(cameras.PICamera.CameraGameObject.transform.parent);
            Assert.Equal(new Vector3(0f, 10f, -15f), cameras.PICamera.CameraGameObject.transform.position);

            Click("CameraStudentDriving");
            Assert.Equal("Driver", PivotOf(cameras.PICamera));
        }
    
        [Fact]
        public void AFailureTheInstructorTriggersBreaksTheStudentsVehicleDownUntilRestored()
        {
            StartInstructorScreen(Mode.Simulation, "SCENARIO=Circuit", "VEHICLE_TYPE=Car", "SESSION_TIME=60");
            var car = (Vehicle)Resolve<IVehicleService>().MainVehicle.Dynamics;
            Press("Ignition");
            Assert.True(car.IsWorking());

            Click("BreakdownEngineFailure");
            RunUntil(() => IsOn("BreakdownEngineFailure"));
            Assert.False(car.IsWorking());
            Press("Ignition");
            Assert.False(car.IsWorking());
            Assert.False(IsOn("BreakdownLightsFailure"));

            Click("BreakdownRestore");
            RunUntil(() => !IsOn("BreakdownEngineFailure"));
            Press("Ignition");
            Assert.True(car.IsWorking());
        }
    
        [Fact]
        public void TheTelemetryPanelSpawnsTheStudentsVehicleDashboardInARunningSimulation()
        {
            StartInstructorScreen(Mode.Simulation, "SCENARIO=Circuit", "VEHICLE_TYPE=Car", "SESSION_TIME=60");
            var canvas = GameObject.Find("TelemetryCanvas").transform;

            RunUntil(() => canvas.GetComponentInChildren<TellaDor.HUD.HCOM_SpeedometerHandler>() != null);
            Assert.Null(GameObject.Find("NoTelemetry"));
            var telemetry = (TellaDor.Services.Telemetry.GlobalTelemetryService)ProjectContext.Instance.Container.Resolve<TellaDor.Services.Telemetry.IGlobalTelemetryService>();
            Assert.Same(Resolve<IVehicleService>().RemoteStaticInfo.HudData, telemetry.VehicleInfo);
        }
    
        [Fact]
        public void TheStationsCameraStreamPlaysInTheSimulationItsButtonStopsItAndTheBrowserStopsItToo()
        {
            StartInstructorScreen(Mode.Simulation, "SCENARIO=Circuit", "VEHICLE_TYPE=Car", "SESSION_TIME=60");
            var video = GameObject.Find("Video").GetComponent<PlayVLC>();
            RunUntil(() => video.Url != null);
            Assert.Equal("rtsp://instructor:instructor@127.0.0.1:8554/videoSub", video.Url);

            Click("CameraStream");
            Assert.Null(video.Url);
            Click("CameraStream");
            Assert.NotNull(video.Url);
            Click("Browser");
            Assert.Null(video.Url);
        }

        [Fact]
        public void AStationWithNoCameraShowsItsMessageInsteadOfTheStream()
        {
            Config = new[] { "Simulator_Serial_Number=ST-0002" };
            StartInstructorScreen(Mode.Simulation, "SCENARIO=Circuit", "VEHICLE_TYPE=Car", "SESSION_TIME=60");
            var info = GameObject.Find("CamStreaming").transform.Find("Info").gameObject;
            RunUntil(() => info.activeSelf);

            Assert.Null(GameObject.Find("Video").GetComponent<PlayVLC>().Url);
            Assert.Equal(Resolve<ILocalizationService>().Get("Locution_0859"), info.GetComponent<Text>().text);
        }
    
        [Fact]
        public void ABusPassengersRequestShowsUntilTheBusStopsAndTheReleaseClearsTheOthersNoBreakdownWithThem()
        {
            StartInstructorScreen(Mode.Simulation, "SCENARIO=Circuit", "VEHICLE_TYPE=Bus", "SESSION_TIME=60");
            var passengers = Resolve<IPassengersService>();
            Press("Ignition");
            Set("Clutch", 1f);
            Press("GearUp");
            Set("Clutch", 0f);
            Set("Throttle", 1f, 20);

            Click("StopRequestCommon");
            Assert.True(IsOn("StopRequestCommon"));
            Assert.True(passengers.StopRequestedByCommon);
            Assert.False(IsOn("BreakdownSteeringBroken"));
            Assert.False(GameObject.Find("StopRequestCommon").GetComponent<TellaDor.HUD.HCOM_PI_Value>().enabled);

            Set("Throttle", 0f);
            Set("Brake", 1f);
            RunUntil(() => !IsOn("StopRequestCommon"));
            Assert.False(passengers.StopRequestedByCommon);

            Click("UploadRequestHandicapped");
            Assert.True(IsOn("UploadRequestHandicapped"));
            Click("ReleasePassengersRequests");
            Assert.False(IsOn("UploadRequestHandicapped"));
        }
    }
}
