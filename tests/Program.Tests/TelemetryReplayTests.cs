/*
 * Checks the replay telemetry service against recorded CSV files. Each test starts a replay,
 * points the context variable TelemetryFilePath at a file and initializes the service by hand. It
 * then steps the replay to chosen frames and reads values by TelemetryId. The shipped Urban replay
 * is also followed through to the observer and slope HUD panels. A missing file and an empty file
 * must both leave the service ready but with no telemetry.
 */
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
        /// <summary>
        /// Starts a replay from a generated replay file, then sets the telemetry path before
        /// InitializeInScene, so the service reads the given file rather than the one from
        /// start-up. Waiting for LastReplayIndex to reach 50 keeps the scene replay from being half
        /// loaded when telemetry is attached.
        /// </summary>
        private TellaDor.Telemetry.ReplayTelemetryService Load(string filePath)
        {
            Start(Mode.Replay, "ReplayFilePath=" + ReplayFile("SCENARIO=Circuit", "SESSION_TIME=1"));
            Resolve<IContextService>().SetVariableValue("TelemetryFilePath", filePath);
            RunUntil(() => Resolve<ISceneReplayService>().LastReplayIndex == 50);
            var telemetry = (TellaDor.Telemetry.ReplayTelemetryService)Resolve<ITelemetryService>();
            telemetry.InitializeInScene(null);
            return telemetry;
        }

        /// <summary>
        /// Blocks until the scene replay's current index equals the frame; the replay must reach
        /// that index or RunUntil never returns.
        /// </summary>
        private void RunToFrame(int index)
        {
            RunUntil(() => Resolve<ISceneReplayService>().CurrentReplayIndex == index);
        }

        [Fact]
        public void TheReplayServesTheRecordedTelemetryInterpolatedPerFrameTheGearStepped()
        {
            var telemetry = Load(Path.Combine(AppContext.BaseDirectory, "Data", "Telemetry.csv"));
            Assert.True(telemetry.IsServiceReady && telemetry.ExistsTelemetryInfo());

            // Frame 1 reports 0 RPM. By frame 7, velocity and RPM are compared to three decimals
            // because they are interpolated between recorded rows. The gear is compared exactly
            // because it steps from row to row instead of blending.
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
            // By frame 30 the last recorded velocity is returned exactly.
            Assert.True(telemetry.TryGetValue(TelemetryId.Velocity, out float last));
            Assert.Equal(30.5f, last);
            // Retarder has no column in this file, so ContainsId is false, TryGetValue fails and
            // its out value is -1.
            Assert.False(telemetry.ContainsId(TelemetryId.Retarder));
            Assert.False(telemetry.TryGetValue(TelemetryId.Retarder, out float missing));
            Assert.Equal(-1f, missing);
        }

        [Fact]
        public void TheObserversPanelsOfTheShippedUrbanReplayFollowItsShippedTelemetryTheSlopeSignFromThreePercent()
        {
            Start(Mode.Replay, "ReplayFilePath=" + Path.Combine(Application.streamingAssetsPath, "Replays", "Urban.replay"),
                "TelemetryFilePath=" + Path.Combine(Application.streamingAssetsPath, "Replays", "Urban.csv"));
            // The observer panel appears only once the scene is built, so the test waits for both
            // the panel and the telemetry before reading.
            RunUntil(() => UnityEngine.Object.FindObjectOfType<TellaDor.HUD.HDES_IG_ObserverPanel>() != null && Resolve<ITelemetryService>().IsServiceReady);
            var observer = UnityEngine.Object.FindObjectOfType<TellaDor.HUD.HDES_IG_ObserverPanel>();
            var slope = UnityEngine.Object.FindObjectOfType<TellaDor.HUD.HDES_IG_PO_SlopePanel>();

            RunToFrame(16);
            // At frame 16 the big and little gear indicators differ ("N" against "2"). Velocity
            // and RPM are shown zero-padded to three and four digits inside monospace tags.
            Assert.Equal(("N", "2", "<mspace=0.47em>017</mspace>", "<mspace=0.47em>1880</mspace>"),
                (observer.gears.Gear.text, observer.littleGear.Gear.text, observer.velocity.ValueText.text, observer.rpm.ValueText.text));
            Assert.False(slope.SlopeText.activeSelf);
            RunToFrame(22);
            Assert.Equal(("<mspace=0.47em>025</mspace>", "<mspace=0.47em>2300</mspace>"), (observer.velocity.ValueText.text, observer.rpm.ValueText.text));
            // The rendered UI shows the same padded numbers without their tags.
            Assert.Contains("  025\n  2300\n", UnityEngine.UI.UIRenderer.Render());
            // The slope text stays hidden at frame 16 and shows "6%" by frame 22, a value at or
            // above the three percent threshold in the test name. The retarder canvas stays fully
            // transparent.
            Assert.Equal((true, "6%"), (slope.SlopeText.activeSelf, slope.SlopeText.GetComponent<UnityEngine.UI.Text>().text));
            Assert.Equal(0f, observer.RetarderCanvas.alpha);
        }

        [Fact]
        public void WithoutAFileTheServiceIsReadyWithNoTelemetry()
        {
            // No file exists at this path, yet the service must still report ready; it reports no
            // telemetry and fails every lookup.
            var telemetry = Load(Path.Combine(AppContext.BaseDirectory, "Data", "Missing.csv"));

            Assert.True(telemetry.IsServiceReady);
            Assert.False(telemetry.ExistsTelemetryInfo());
            Assert.False(telemetry.TryGetValue(TelemetryId.Velocity, out _));
        }

        [Fact]
        public void WithAnEmptyFileTheServiceIsReadyWithNoTelemetry()
        {
            // GetTempFileName creates a zero-length file, so the file exists but holds no rows.
            var telemetry = Load(Path.GetTempFileName());

            Assert.True(telemetry.IsServiceReady);
            Assert.False(telemetry.ExistsTelemetryInfo());
        }
    }
}
