/*
 * Checks the in-game HUD against the running exercise. Load starts a Circuit exercise and returns
 * the HSCR_InGameScreen. Its descriptor components (timer, weather, infractions, licence, minimap,
 * mirrors, pedals, slope, parking sensor, goals) are read directly after the car is driven, moved
 * or rotated, or given colliders to detect. Timer and Messages strip formatting and inactive
 * entries, so the texts compare as plain strings. Shared drives from StatisticsAndInfractionsTests
 * and TrainingManagerTests supply known infractions and a gate pass.
 */
using System.Linq;
using TellaDor;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using VehicleDynamics;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class InGameScreenTests : EngineTest
    {
        /// <summary>
        /// Starts a debug exercise on the Circuit with a car and a 90-second session, with extra
        /// parameters appended, and returns the in-game screen once it exists.
        /// </summary>
        private HSCR_InGameScreen Load(params string[] parameters)
        {
            Start(Mode.Debug, new[] { "SCENARIO=Circuit", "VEHICLE_TYPE=Car", "SESSION_TIME=90" }.Concat(parameters).ToArray());
            RunUntil(() => Object.FindObjectOfType<HSCR_InGameScreen>() != null);
            return Object.FindObjectOfType<HSCR_InGameScreen>();
        }

        private static string Timer(HSCR_InGameScreen screen)
        {
            // The timer text carries TextMesh Pro mspace tags for fixed-width digits. They are
            // stripped so a value like "01:30" can be compared and parsed.
            return screen.GetComponentInChildren<HDES_IG_Timer>().TimerText.text.Replace("<mspace=0.35em>", string.Empty).Replace("</mspace>", string.Empty);
        }

        private static string[] Messages(HSCR_InGameScreen screen)
        {
            // Only active children of the message layout count, taken in child order, so inactive
            // entries never appear in the result.
            Transform list = screen.GetComponentInChildren<HDES_IG_MessagePanel>().verticalLayout.transform;
            return Enumerable.Range(0, list.childCount).Select(list.GetChild).Where(m => m.gameObject.activeSelf)
                .Select(m => m.GetComponent<HDES_IG_MessagePanelPrefab>().message.text).ToArray();
        }

        [Fact]
        public void TheExerciseShowsTheInGameScreenWhoseTimerBarsAndMessagesFollowTheDrive()
        {
            HSCR_InGameScreen screen = Load("WEATHER=rainy", "DAYTIME=NIGHT", "LICENSE_POINTS=4");
            // The 90-second session shows as 01:30.
            Assert.Equal("01:30", Timer(screen));
            HDES_IG_WeatherAndTime weather = screen.GetComponentInChildren<HDES_IG_WeatherAndTime>();
            // Rainy weather at night gives the rain icon and the IG_Hour_4 time icon.
            Assert.Equal(("IG_RainIcon", "IG_Hour_4"), (weather.weatherIcon.sprite.name, weather.timeIcon.sprite.name));
            HDES_IG_InfractionsBar bar = screen.GetComponentInChildren<HDES_IG_InfractionsBar>();
            Assert.Equal("x0", bar.counterInfraction.text);
            // Passing true includes inactive children, so the null shows that a free-practice
            // exercise has no goals panel at all.
            Assert.Null(screen.GetComponentInChildren<HDES_IG_GoalsPanel>(true));

            StatisticsAndInfractionsTests.Drive();

            float remaining = Resolve<SMKTimeManager>().GetRemainingTime();
            // The timer is parsed as mm:ss and must lie within a second of the time manager's
            // remaining time. Remaining time under 88 s shows it counted down during the drive.
            Assert.InRange(System.TimeSpan.ParseExact(Timer(screen), "mm\\:ss", null).TotalSeconds, remaining - 1f, remaining + 1f);
            Assert.True(remaining < 88f);
            Assert.Equal("x1", bar.counterInfraction.text);
            Assert.Equal("x1", bar.counterError.text);
            // One infraction lights only the first of the four infraction bars (alpha 1, the
            // others 0).
            Assert.Equal(new[] { 1f, 0f, 0f, 0f }, bar.infractionBars.Select(b => b.canvasRenderer.GetAlpha()));
            Assert.Equal(new[] { "Aggressive driving", "Wrong gear shift" }, Messages(screen));
            HDES_IG_DriverLicensePanel license = screen.GetComponentInChildren<HDES_IG_DriverLicensePanel>();
            // Four starting points, less the two lost in the drive, show as 002/004 with two of
            // the four bars active.
            Assert.Equal("002/004", license.licensePoints.text);
            Assert.Equal(new[] { true, true, false, false }, license.bars.Select(b => b.activeSelf));
        }

        [Fact]
        public void TheMinimapShowsTheVehiclesAndTheConeOnTheScreenWhereTheyAre()
        {
            HSCR_InGameScreen screen = Load();
            var background = screen.GetComponentInChildren<HDES_IG_MinimapPanel>().Background.transform;
            RunUntil(() => background.childCount > 0);
            var icons = Enumerable.Range(0, background.childCount).Select(i => (RectTransform)background.GetChild(i)).ToDictionary(t => t.GetComponent<Image>().sprite.name);
            Assert.Equal(new[] { "MM_Cone", "MM_Instructor", "MM_Player" }, icons.Keys.OrderBy(n => n));

            // Icons are keyed by sprite name. Moving the car to x 3, z 20 puts the player icon at
            // (3, 20), so the map uses world x and z directly, and the cone sits at (0, 60).
            Resolve<IVehicleService>().MainVehicle.Model3D.transform.position = new Vector3(3f, 0f, 20f);
            Run(1);
            Assert.Equal(new Vector2(3f, 20f), icons["MM_Player"].anchoredPosition);
            Assert.Equal(new Vector2(0f, 60f), icons["MM_Cone"].anchoredPosition);
        }

        [Fact]
        public void AMirrorsBlindSpotLampIsGreenOrangeWithSomethingBesideAndRedWithTheBlinkerToThatSide()
        {
            HSCR_InGameScreen screen = Load();
            var panels = screen.GetComponentsInChildren<IG_RearviewPanelHandler>(true);
            Image left = panels.Single(p => !p.isRightRearview).BlindSpotImage, right = panels.Single(p => p.isRightRearview).BlindSpotImage;
            Assert.False(left.gameObject.activeSelf);
            Press("Ignition");
            Run(2);
            // The lamp appears only after ignition, and is green while nothing is beside the car.
            Assert.Equal((true, HUDDefaultConstants.GreenColor), (left.gameObject.activeSelf, left.color));

            Transform car = Resolve<IVehicleService>().MainVehicle.Model3D.transform;
            // A collider 2.5 m toward world −x and 3 m back along z turns only the left lamp
            // orange. The left blinker then turns that lamp red.
            new GameObject("Beside").AddComponent<BoxCollider>().transform.position = car.position + new Vector3(-2.5f, 0f, -3f);
            Run(2);
            Assert.Equal((HUDDefaultConstants.OrangeColor, HUDDefaultConstants.GreenColor), (left.color, right.color));
            Set("LeftBlinker", 1f, 3);
            Assert.Equal((HUDDefaultConstants.RedColor, HUDDefaultConstants.GreenColor), (left.color, right.color));
        }

        [Fact]
        public void TheMessagePanelKeepsTheFourNewestOfFiveInfractionsAndTheyFadeOut()
        {
            HSCR_InGameScreen screen = Load();
            Press("Ignition");
            // Each GearUp without the clutch counts as an error, so five presses show x5 while the
            // panel keeps four messages. After 250 frames all of them have faded.
            for (int i = 0; i < 5; i++)
            {
                Press("GearUp");
            }

            Assert.Equal(4, Messages(screen).Length);
            Assert.Equal("x5", screen.GetComponentInChildren<HDES_IG_InfractionsBar>().counterError.text);
            Run(250);
            Assert.Empty(Messages(screen));
        }

        [Fact]
        public void ThePedalBarsShowWithTheirMessageAndFollowThePedals()
        {
            HSCR_InGameScreen screen = Load();
            GameObject pedals = screen.GetComponentInChildren<HDES_PedalIndicationPanel>(true).gameObject;
            Assert.False(pedals.activeSelf);

            // The pedal panel stays inactive until a pedal-indication message is shown. Its fills
            // then match throttle 0.5 and brake 0.25, and no target marker shows.
            Resolve<IGUIService>().ShowMessage(new PedalIndicationMessageData());
            Set("Throttle", 0.5f, 2);
            Set("Brake", 0.25f, 2);

            Assert.True(pedals.activeSelf);
            Assert.Equal(0.5f, pedals.GetComponent<HDES_AcceleratorDescriptor>().FillImage.fillAmount);
            Assert.Equal(0.25f, pedals.GetComponent<HDES_BrakeDescriptor>().FillImage.fillAmount);
            Assert.False(pedals.GetComponent<HDES_AcceleratorDescriptor>().TargetTransform.gameObject.activeSelf);
        }

        [Fact]
        public void TheSlopePanelShowsTheGradeFromThreePercentOnTheRoad()
        {
            HSCR_InGameScreen screen = Load();
            HDES_IG_SlopePanel slope = screen.GetComponentInChildren<HDES_IG_SlopePanel>();
            Transform car = ((Component)Resolve<IVehicleService>().MainVehicle.Dynamics).transform;

            // A pitch of −1° is a grade below 3%, so no grade shows.
            car.rotation = Quaternion.Euler(-1f, 0f, 0f);
            Run(2);
            Assert.False(slope.INFSlope.activeSelf);

            // A pitch of −10° is a grade of tan 10° ≈ 17.6%, shown rounded as 18% with the icon
            // tilted 30°. A pitch of +10° shows the same 18% tilted the other way, at 330°.
            car.rotation = Quaternion.Euler(-10f, 0f, 0f);
            Run(2);
            Assert.True(slope.INFSlope.activeSelf);
            Assert.Equal("18%", slope.INFSlope.GetComponent<Text>().text);
            Assert.Equal(30f, slope.INFSlope.transform.localEulerAngles.z, 3);

            car.rotation = Quaternion.Euler(10f, 0f, 0f);
            Run(2);
            Assert.Equal("18%", slope.INFSlope.GetComponent<Text>().text);
            Assert.Equal(330f, slope.INFSlope.transform.localEulerAngles.z, 3);
        }

        [Fact]
        public void TheParkingSensorPanelShowsTheNearestSideAndDistanceInReverse()
        {
            HSCR_InGameScreen screen = Load();
            HDES_IG_ParkingSensorPanel panel = screen.GetComponentInChildren<HDES_IG_ParkingSensorPanel>();
            Transform car = ((Component)Resolve<IVehicleService>().MainVehicle.Dynamics).transform;
            BoxCollider wall = new GameObject("Wall").AddComponent<BoxCollider>();
            wall.size = new Vector3(0.5f, 2f, 0.2f);
            // The wall is placed 2 m behind the car and 1 m to its left, in the car's own axes.
            wall.transform.position = car.position - car.forward * 2f - car.right * 1f;
            Press("Ignition");
            Run(2);
            // Out of reverse, the sensor text is empty.
            Assert.Equal(string.Empty, panel.ParkingSensorText.text);

            // Clutch in, GearDown, clutch out engages reverse. The left sensor then lights and the
            // distance reads 2.0.
            Set("Clutch", 1f, 3);
            Press("GearDown");
            Set("Clutch", 0f, 3);
            Assert.Equal(("IG_IconParkingSensorOn", "IG_IconParkingSensorOff"), (panel.LeftSensorImage.sprite.name, panel.RightSensorImage.sprite.name));
            Assert.Equal("<mspace=0.3em>2.0</mspace>", panel.ParkingSensorText.text);

            wall.transform.position = car.position - car.forward * 2f + car.right * 1f;
            Run(2);
            Assert.Equal(("IG_IconParkingSensorOff", "IG_IconParkingSensorOn"), (panel.LeftSensorImage.sprite.name, panel.RightSensorImage.sprite.name));

            // With the wall 8 m behind, the text shows "-.-" in place of a number.
            wall.transform.position = car.position - car.forward * 8f;
            Run(2);
            Assert.Equal("<mspace=0.3em>-.-</mspace>", panel.ParkingSensorText.text);
        }

        [Fact]
        public void TheGoalsPanelShowsTheTrainingGoalsAndTicksTheDemoGateWhenTheCarDrivesThroughWhoseScriptHidesTheMessage()
        {
            // Training-manager mode loads the Demo exercise file through TMFilePath. Its goals
            // panel shows only the first goal, at 00/01 and unticked.
            Start(Mode.TrainingManager, "TMFilePath=" + TMExercise("Demo"), "SCENARIO=Circuit", "VEHICLE_TYPE=Car", "SESSION_TIME=90");
            RunUntil(() => Object.FindObjectOfType<HDES_IG_GoalsPanel>() != null);
            HDES_IG_GoalsPanel goals = Object.FindObjectOfType<HDES_IG_GoalsPanel>();
            Run(2);
            Assert.Equal(new[] { true, false }, goals.goals.Take(2).Select(g => g.root.activeSelf));
            Assert.Equal(("Gate reached", "00/01", false), (goals.goals[0].goalName.text, goals.goals[0].goalValue.text, goals.goals[0].check.gameObject.activeSelf));
            RunUntil(() => UIRenderer.Render().Contains("Drive to the gate"));

            // Driving through the gate moves the goal to 01/01 and ticks it. Two frames later the
            // indication text is still set but no longer rendered.
            TrainingManagerTests.Drive(1);
            RunUntil(() => goals.goals[0].goalValue.text == "01/01");
            Assert.True(goals.goals[0].check.gameObject.activeSelf);
            Run(2);
            Text indication = Object.FindObjectOfType<HDES_IG_IndicationsPanel>().indicationText;
            Assert.NotEmpty(indication.text);
            Assert.DoesNotContain(indication.text, UIRenderer.Render());
        }
    }
}
