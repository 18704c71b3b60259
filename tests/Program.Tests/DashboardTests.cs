/*
 * Checks the in-game speedometer, tachometer and lamp panel against the car's state and the data
 * bus. Load starts the circuit with a session time of 90 and steps until a tachometer exists, then
 * keeps both gauges. Needle angles are read through Angle and scale labels through Labels, so the
 * assertions compare plain numbers and strings. Both gauges put zero at +120 degrees and sweep 240
 * degrees to full scale.
 */
using System.Linq;
using TellaDor;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using Xunit;

namespace Tests
{
    public class DashboardTests : EngineTest
    {
        private HDES_Speedometer _speedometer;
        private HDES_Tachometer _tachometer;

        private void Load()
        {
            Start(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Car", "SESSION_TIME=90");
            RunUntil(() => Object.FindObjectOfType<HDES_Tachometer>() != null);
            _speedometer = Object.FindObjectOfType<HDES_Speedometer>();
            _tachometer = Object.FindObjectOfType<HDES_Tachometer>();
        }

        private static float Angle(HDES_Dashboard gauge)
        {
            // DeltaAngle folds the 0 to 360 Euler z into -180 to 180, so a stored 240 reads as
            // -120 and the needle's signed sweep can be compared.
            return Mathf.DeltaAngle(0f, gauge._needleTransform.localEulerAngles.z);
        }

        private static string[] Labels(HDES_Dashboard gauge)
        {
            // Only children whose names start with Label count, taken in hierarchy order.
            return gauge.GetComponentsInChildren<Text>().Where(t => t.name.StartsWith("Label")).Select(t => t.text).ToArray();
        }

        [Fact]
        public void TheCarsGaugesOnTheInGameScreenFollowSpeedAndRpm()
        {
            Load();
            // Speed labels run from 0 to 220 in steps of 20, and rpm labels from 0 to 8.
            Assert.Equal(Enumerable.Range(0, 12).Select(i => (i * 20).ToString()), Labels(_speedometer));
            Assert.Equal(Enumerable.Range(0, 9).Select(i => i.ToString()), Labels(_tachometer));
            Run(100);
            Assert.Equal(120f, Angle(_speedometer), 1);
            Assert.Equal(120f, Angle(_tachometer), 1);

            Press("Ignition");
            Set("Clutch", 1f, 3);
            Press("GearUp");
            Set("Clutch", 0f, 3);
            Set("Throttle", 1f, 150);
            Set("Throttle", 0f, 100);

            IDataBusService bus = Resolve<IDataBusService>();
            Assert.True(bus.Read<float>(DataBusKey.Velocity) > 10f);
            // Each needle turns 240 degrees over its full scale: 110 km/h gives 120 - 240*110/220
            // = 0, and 4000 rpm gives 0 on the tachometer.
            Assert.Equal(120f - 240f * bus.Read<float>(DataBusKey.Velocity) / 220f, Angle(_speedometer), 0);
            Assert.Equal(120f - 240f * bus.Read<float>(DataBusKey.RPM) / 8000f, Angle(_tachometer), 0);
        }

        [Fact]
        public void TheTachometerBandsSpanTheirRpmOnTheScale()
        {
            Load();
            Assert.Equal("rpm\nx1000".Replace("\n", System.Environment.NewLine), _tachometer._unitsText.text);
            // With 240 degrees over 8 scale units, each unit spans 30 degrees. The 4-unit green
            // band fills 4*30/360 = 0.333 of the circle, and the 1.5-unit orange and red bands
            // fill 0.125 each.
            Assert.Equal(4f * 30f / 360f, _tachometer._circleGTransform.GetComponent<Image>().fillAmount, 4);
            Assert.Equal(1.5f * 30f / 360f, _tachometer._circleOTransform.GetComponent<Image>().fillAmount, 4);
            Assert.Equal(1.5f * 30f / 360f, _tachometer._circleRTransform.GetComponent<Image>().fillAmount, 4);
            Assert.Equal(120f + 90f - 30f, _tachometer._circleGTransform.eulerAngles.z, 2);
        }

        [Fact]
        public void TheLampsLightForTwoSecondsAtKeyOnThenShowTheLightsOnTheNightPanel()
        {
            Load();
            HDES_TP_Lights lights = Object.FindObjectOfType<HDES_TP_Lights>();
            Image[] lamps = { lights.PositionLights, lights.BeamLights, lights.FullBeamLights, lights.LeftBlinker, lights.RightBlinker, lights.Warning, lights.FrontFogLights, lights.RearFogLights };
            Assert.All(lamps, l => Assert.Equal(0f, l.color.a));

            // KeyOn runs the lamp test: all lamps are lit after 50 steps and dark again 70 steps
            // later.
            Press("KeyOn");
            Run(50);
            Assert.All(lamps, l => Assert.Equal(1f, l.color.a));
            Run(70);
            Assert.All(lamps, l => Assert.Equal(0f, l.color.a));

            Press("Ignition");
            Set("DippedBeam", 1f, 2);
            Assert.Equal(1f, lights.BeamLights.color.a);
            Assert.Equal(0f, lights.FullBeamLights.color.a);
            HDES_ControlPanel panel = Object.FindObjectOfType<HDES_ControlPanel>();
            // The dipped beam lights only the beam lamp, and the control panel shows its night
            // background.
            Assert.Equal((0f, 1f), (panel.DayFullBackground.color.a, panel.NightFullBackground.color.a));

            Set("FrontFog", 1f);
            Set("Warning", 1f, 2);
            Assert.Equal((1f, 1f, 1f), (lights.FrontFogLights.color.a, lights.Warning.color.a, lights.LeftBlinker.color.a));
            Run(15);
            // Warning first lights both blinker lamps with it; 15 steps later its own lamp is
            // still lit while the blinker lamps are off.
            Assert.Equal((1f, 0f, 0f), (lights.Warning.color.a, lights.LeftBlinker.color.a, lights.RightBlinker.color.a));
        }

        [Fact]
        public void ABlinkerSwitchedOnDuringTheLampTestBlinksAfterIt()
        {
            Load();
            HDES_TP_Lights lights = Object.FindObjectOfType<HDES_TP_Lights>();
            Press("KeyOn");
            // The blinker is switched on during the lamp test and held for 130 steps, past the
            // test's end.
            Set("LeftBlinker", 1f, 130);

            // Sixty single steps are sampled; seeing both lit and unlit values shows the lamp
            // blinks rather than staying lit from the test.
            float[] blinker = Enumerable.Range(0, 60).Select(i => { Run(1); return lights.LeftBlinker.color.a; }).ToArray();
            Assert.Contains(1f, blinker);
            Assert.Contains(0f, blinker);
        }
    }
}
