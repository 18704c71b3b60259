using System;
using System.IO;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using TellaDor.SimulatorModes;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TelemetryReplayTests : EngineTest
    {
        private ITelemetryService Load(string filePath)
        {
            Start(Mode.Replay, "ReplayFilePath=" + ReplayFile("SCENARIO=Circuit"));
            Resolve<IContextService>().SetVariableValue("TelemetryFilePath", filePath);
            ((SceneReplayService)Resolve<ISceneReplayService>()).LastReplayIndex = 30;
            var telemetry = Resolve<ITelemetryService>();
            telemetry.InitializeInScene(null);
            return telemetry;
        }

        private void RunToFrame(int index)
        {
            RunUntil(() => Resolve<ISceneReplayService>().CurrentReplayIndex == index);
        }

        [Fact]
        public void TheReplayServesTheRecordedTelemetryInterpolatedPerFrameTheGearStepped()
        {
            var telemetry = Load(Path.Combine(AppContext.BaseDirectory, "Data", "Telemetry.csv"));
            Assert.True(telemetry.IsServiceReady && telemetry.ExistsTelemetryInfo());

            RunToFrame(1);
            Assert.Equal(0f, telemetry.GetValue(TelemetryId.RPM));
            RunToFrame(7);
            Assert.Equal(5f, telemetry.GetValue(TelemetryId.Velocity), 3);
            Assert.Equal(1150f, telemetry.GetValue(TelemetryId.RPM), 3);
            Assert.Equal(1f, telemetry.GetValue(TelemetryId.GearShift));
            RunToFrame(17);
            Assert.Equal(20.25f, telemetry.GetValue(TelemetryId.Velocity), 3);
            Assert.Equal(2f, telemetry.GetValue(TelemetryId.GearShift));
            RunToFrame(30);
            Assert.True(telemetry.TryGetValue(TelemetryId.Velocity, out float last));
            Assert.Equal(30.5f, last);
            Assert.False(telemetry.ContainsId(TelemetryId.Retarder));
            Assert.False(telemetry.TryGetValue(TelemetryId.Retarder, out float missing));
            Assert.Equal(-1f, missing);
        }

        [Fact]
        public void WithoutAFileTheServiceIsReadyWithNoTelemetry()
        {
            var telemetry = Load(Path.Combine(AppContext.BaseDirectory, "Data", "Missing.csv"));

            Assert.True(telemetry.IsServiceReady);
            Assert.False(telemetry.ExistsTelemetryInfo());
            Assert.False(telemetry.TryGetValue(TelemetryId.Velocity, out _));
        }
    }
}
