/*
 * UI tests of the menu and in-game screens. They drive the menu through clicks and simulated keys,
 * and use the active state of the PlayMaker login FSM to know where the flow stands.
 * OpenFreePractice is the shared route into the free practice menu. Action<T> pulls the single
 * action of a type out of a named FSM state, so a test can set or read the FSM variables behind a
 * screen. Where a test depends on Config, VR presence or a device flag, it sets that value before
 * starting.
 */
using System.Collections.Generic;
using System.Linq;
using TellaDor;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using VehicleDynamics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ScreensTests : EngineTest
    {
        /// <summary>
        /// The name of the login FSM's active state, or null when no state is active. The factory
        /// is called on every read, and the tests rely on it returning the FSM already running.
        /// </summary>
        private string LoginState => Resolve<ProductFsmFactory>().CreateLoginFsm().GetComponent<PlayMakerFSM>().Fsm.ActiveState?.Name;

        /// <summary>
        /// Reading .name from this throws if nothing is selected.
        /// </summary>
        private static GameObject Selected => EventSystem.current.currentSelectedGameObject;

        private void OpenFreePractice()
        {
            StartMenu();
            RunUntil(() => GameObject.Find("DemoButton") != null);
            EventSystem.current.Click("DemoButton");
            // Waiting on the FSM state, not on a screen object, makes sure the flow itself has
            // arrived.
            RunUntil(() => LoginState == "FreePracticeMenu");
        }

        [Fact]
        public void TheMenuStartsOnItsFirstScreenAndChangeScreenBuildsTheNextFromItsDescriptors()
        {
            StartMenu();
            RunUntil(() => GameObject.Find("ChooseLoginOrDemoScreen") != null);
            // The first screen's login button must show the text "Log in".
            Assert.Equal("Log in", GameObject.Find("LoginButton/Title").GetComponent<UnityEngine.UI.Text>().text);

            EventSystem.current.Click("DemoButton");
            RunUntil(() => GameObject.Find("ChooseLoginOrDemoScreen") == null);

            GameObject screen = GameObject.Find("FreePracticeScreen");
            Assert.NotNull(GameObject.Find("Menu").GetComponent<HCOM_FreePracticeMenu>());
            // On the free practice screen, AcceptButton is selected first and the canvas targets
            // display 1.
            Assert.Equal("AcceptButton", Selected.name);
            Assert.Equal(1, screen.GetComponent<Canvas>().targetDisplay);
        }

        private T Action<T>(GameObject fsm, string state) where T : HutongGames.PlayMaker.FsmStateAction
        {
            // Array.Find returns null for an unknown state name, and Single throws unless exactly
            // one action of type T is in that state.
            return System.Array.Find(fsm.GetComponent<PlayMakerFSM>().Fsm.States, s => s.Name == state).Actions.OfType<T>().Single();
        }

        [Fact]
        public void AFingerprintReadLogsInWithItsFormsInTheFsmVariablesAndAFailedOneAsksAgain()
        {
            StartMenu();
            RunUntil(() => GameObject.Find("LoginButton") != null);
            EventSystem.current.Click("LoginButton");
            RunUntil(() => GameObject.Find("FingerprintButton") != null);
            EventSystem.current.Click("FingerprintButton");
            Run(2);
            // A fingerprint click with no finger set leaves the FSM in Login, ready to read again.
            Assert.Equal("Login", LoginState);

            // With a finger set, the next read succeeds and moves on to the free practice menu.
            Fingerprint.FingerprintReader.Finger = "ana";
            EventSystem.current.Click("FingerprintButton");
            RunUntil(() => LoginState == "FreePracticeMenu");
            var read = Action<TellaDor.PlayMaker.Actions.ReadFingerprintAction>(Resolve<ProductFsmFactory>().CreateLoginFsm(), "ReadFingerprint");
            // Each FSM variable holds base64 text that must decode to its format tag followed by
            // the finger name.
            Assert.Equal(("WSQ:ana", "FIR:ana", "JPG:ana"), (Decode(read.Fingerprint64WSQ.Value), Decode(read.FingerprintFIR.Value), Decode(read.FingerprintBase64JPG.Value)));
        }

        private static string Decode(string base64) => System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(base64));

        [Fact]
        public void TheKeyboardTypesOnTheLoginScreenAndDrivesAgainFromTheFreePracticeMenu()
        {
            // Single throws unless exactly one keyboard map in the Default category is enabled, so
            // each call also checks that only one layout is active.
            System.Func<string> layout = () => Rewired.ReInput.players.GetPlayer(RewiredInputManager.PlayerName).controllers.maps
                .GetAllMaps(Rewired.ControllerType.Keyboard).Single(m => m.enabled && m.categoryName == "Default").layoutName;
            StartMenu();
            RunUntil(() => GameObject.Find("LoginButton") != null);
            Assert.Equal("Driving", layout());
            EventSystem.current.Click("LoginButton");
            RunUntil(() => LoginState == "Login");
            // On the login screen the keyboard switches to the Typing layout.
            Assert.Equal("Typing", layout());

            EventSystem.current.Click("AcceptButton");
            RunUntil(() => LoginState == "FreePracticeMenu");
            // Accepting the login brings back the Driving layout.
            Assert.Equal("Driving", layout());
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TheSimulatorFsmTellsWhetherTheHeadTrackerIsReady(bool connected)
        {
            // The Idle state's head tracking action must copy this flag into EnableHT.
            HeadTracker.HeadTrackerDevice.Connected = connected;
            StartMenu();
            Run(2);
            Assert.Equal(connected, Action<TellaDor.PlayMaker.Actions.HeadTrackingAction>(Resolve<ProductFsmFactory>().CreateSimulatorFsm(), "Idle").EnableHT.Value);
        }

        [Fact]
        public void ATeachingPlansExerciseShowsThePlansParametersAndBackLeadsToTheFreePracticeMenu()
        {
            OpenFreePractice();
            GameObject login = Resolve<ProductFsmFactory>().CreateLoginFsm();
            // The FSM's teaching plan flag is set directly, so Accept takes the teaching plan
            // branch.
            Action<TellaDor.PlayMaker.Actions.SelectConfirmMenuAction>(login, "SelectConfirm").IsTeachingPlan.Value = true;
            EventSystem.current.Click("AcceptButton");
            RunUntil(() => GameObject.Find("ExercisesTeachingPlanScreen") != null);
            Assert.Equal("Exercise parameters", GameObject.Find("ExerciseParameters").GetComponent<HDES_ExerciseParameters>().DescriptionRowHeaderLabel.text);

            // Back must return the FSM to the free practice menu and rebuild its screen.
            EventSystem.current.Click("BackButton");
            RunUntil(() => LoginState == "FreePracticeMenu");
            Assert.NotNull(GameObject.Find("FreePracticeScreen"));
        }

        [Fact]
        public void APopupIsClosedByItsDialogButtonsSignal()
        {
            OpenFreePractice();
            EventSystem.current.Click("AcceptButton");
            RunUntil(() => GameObject.Find("DefaultPopupPrefab") != null);
            Assert.Equal("Start the free practice exercise?", GameObject.Find("Message").GetComponent<UnityEngine.UI.Text>().text);

            // Cancel closes the popup and leaves the FSM in the menu.
            EventSystem.current.Click("CancelButton");
            RunUntil(() => GameObject.Find("DefaultPopupPrefab") == null);
            Assert.Equal("FreePracticeMenu", LoginState);

            EventSystem.current.Click("AcceptButton");
            RunUntil(() => GameObject.Find("DefaultPopupPrefab") != null);
            // Accept inside the popup moves on to loading, and the popup is gone by then.
            EventSystem.current.Click("AcceptButton");
            RunUntil(() => GameObject.Find("LoadingSimulatorScreen") != null);
            Assert.Null(GameObject.Find("DefaultPopupPrefab"));
        }

        [Fact]
        public void ACoveredScreenIsDimmedAndTakesNoInputThenGetsItsSelectionBack()
        {
            OpenFreePractice();
            // DownArrow is held until BackButton is selected, then released so the selection stops
            // moving.
            Input.SetKey(KeyCode.DownArrow, true);
            RunUntil(() => Selected.name == "BackButton");
            Input.SetKey(KeyCode.DownArrow, false);
            IGUIService gui = Resolve<IGUIService>();
            CanvasGroup screen = GameObject.Find("FreePracticeScreen").GetComponent<CanvasGroup>();

            gui.ShowPopup(new PopUpData("Message"));

            // Under a popup the screen drops to half alpha. Click returns false on its button and
            // the FSM does not move.
            Assert.Equal(0.5f, screen.alpha);
            Assert.False(EventSystem.current.Click("BackButton"));
            Assert.Equal("FreePracticeMenu", LoginState);

            gui.CloseLastPopup();

            Assert.Equal(1f, screen.alpha);
            // Closing the popup restores full alpha and the selection made before it opened.
            Assert.Equal("BackButton", Selected.name);
        }

        [Fact]
        public void ASignalOfAPopupShownToCloseAllClosesThePopupsUnderIt()
        {
            OpenFreePractice();
            IGUIService gui = Resolve<IGUIService>();
            List<string> signals = new List<string>();
            gui.ShowPopup(new PopUpData("First"));
            // The second popup records each signal and returns true, and it is shown with close
            // mode ALL.
            gui.ShowPopup(new PopUpData("Second"), GUIService.DefaultPopupPrefab, s => { signals.Add(s); return true; }, POPUP_CLOSE_MODE.ALL);

            EventSystem.current.Click("AcceptButton");
            // A single Accept and one step must produce one ACCEPT signal and remove every default
            // popup, including the first. The screen must be back at full alpha.
            EngineLoop.Step();

            Assert.Equal(new[] { "ACCEPT" }, signals);
            Assert.Null(GameObject.Find("DefaultPopupPrefab"));
            Assert.Equal(1f, GameObject.Find("FreePracticeScreen").GetComponent<CanvasGroup>().alpha);
        }

        [Fact]
        public void ARegisteredComponentIsHiddenByItsIdAndWithItsScreen()
        {
            OpenFreePractice();
            var screen = GameObject.Find("FreePracticeScreen").GetComponent<AbstractHScreen>();
            var panel = new GameObject("SlopePanel").AddComponent<HCOM_IG_SlopePanel>();
            var gauge = new GameObject("DistancePanel").AddComponent<HCOM_PI_DistanceObstacles>();
            screen.RegisterComponent(panel);
            screen.RegisterComponent(gauge);

            // Only the panel registered under the id SlopePanel goes inactive.
            screen.HideComponent("SlopePanel");
            Assert.Equal((false, true), (panel.gameObject.activeSelf, gauge.gameObject.activeSelf));
            screen.HideScreen();
            // Hiding the screen also hides the registered gauge that was still visible.
            Assert.False(gauge.gameObject.activeSelf);
        }

        [Theory]
        [InlineData("1", 0)]
        [InlineData("3", 1)]
        public void AScreenGoesToTheProductsHudMonitorOnlyWhenTheProductHasSeveral(string screens, int display)
        {
            // With 1 screen configured the menu canvas stays on display 0. With 3 it moves to
            // display 1.
            Config = new[] { "Product_Screen_Number=" + screens };
            StartMenu();
            RunUntil(() => GameObject.Find("ChooseLoginOrDemoScreen") != null);
            Assert.Equal(display, GameObject.Find("ChooseLoginOrDemoScreen").GetComponent<Canvas>().targetDisplay);
        }

        [Fact]
        public void AFreePracticeParameterCyclesItsValuesBothWaysAndStoresTheOneShown()
        {
            OpenFreePractice();
            // The dictionary is taken once and read after each key, so the selector must write
            // into this same dictionary.
            Dictionary<string, string> parameters = Resolve<IContextService>().OriginalExerciseParameteres;
            Assert.Equal("Circuit", parameters["SCENARIO"]);
            Assert.Equal("Car", parameters["VEHICLE_TYPE"]);
            // Clicking the parameter selects it, so the arrow keys act on it.
            EventSystem.current.Click("Param_Scenario");

            // Starting from Circuit, Right gives Urban, Right again wraps to Circuit, and Left
            // wraps back to Urban. With these two scenarios the values cycle in both directions.
            foreach (var step in new[] { (KeyCode.RightArrow, "Urban"), (KeyCode.RightArrow, "Circuit"), (KeyCode.LeftArrow, "Urban") })
            {
                Input.SetKey(step.Item1, true);
                EngineLoop.Step();
                Input.SetKey(step.Item1, false);
                // The key is pressed in one step and released in the next, so each press counts
                // once.
                EngineLoop.Step();
                Assert.Equal(step.Item2, parameters["SCENARIO"]);
                // The value is shown wrapped as "< value >".
                Assert.Equal("< " + step.Item2 + " >", GameObject.Find("Param_Scenario/Value").GetComponent<UnityEngine.UI.Text>().text);
            }
            // Changing the scenario must leave the vehicle type untouched.
            Assert.Equal("Car", parameters["VEHICLE_TYPE"]);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void InVRTheMonitorsGoBlankWhenTheSimulatorLoads(bool vr)
        {
            UnityEngine.XR.XRDevice.isPresent = vr;
            OpenFreePractice();
            EventSystem.current.Click("AcceptButton");
            RunUntil(() => GameObject.Find("DefaultPopupPrefab") != null);
            EventSystem.current.Click("AcceptButton");
            RunUntil(() => LoginState == "LoadingSimulator");
            // One step past the LoadingSimulator state lets the loading screen settle before the
            // checks.
            EngineLoop.Step();

            Assert.Equal(!vr, GameObject.Find("LoadingSimulatorScreen").GetComponent<Canvas>().enabled);
            // In VR the loading canvas is disabled and absent from the rendered UI. Outside VR it
            // is enabled and rendered.
            Assert.Equal(!vr, UIRenderer.Render().Contains("LoadingSimulatorScreen"));
        }

        [Fact]
        public void TheLiftsDashboardScreenShowsItsPanelOnMonitorZeroBesideTheInGameScreen()
        {
            Start(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Lift", "SESSION_TIME=60");
            RunUntil(() => GameObject.Find("InGameScreen") != null);
            GameObject dashboard = GameObject.Find("LiftDashboard");
            Assert.Equal(0, dashboard.GetComponent<Canvas>().targetDisplay);
            // The vehicle model must carry a clone of the lift dashboard VR pivot.
            Assert.NotNull(Resolve<IVehicleService>().MainVehicle.Model3D.transform.Find("LiftDashboardVRPivot(Clone)"));
            Press("Ignition");
            Press("HandBrake");
            // After Ignition and HandBrake are pressed, the parking brake indicator must be fully
            // opaque.
            Assert.Equal(1f, dashboard.GetComponentInChildren<HDES_LSP_LightIndicators>().ParkingBreak.color.a);

            Resolve<IGUIService>().ChangeScreen("InGameScreen");
            EngineLoop.Step();
            // Changing to InGameScreen again must leave exactly one in-game screen, and the lift
            // dashboard must survive the change.
            Assert.Single(Object.FindObjectsOfType<HSCR_InGameScreen>());
            Assert.NotNull(GameObject.Find("LiftDashboard"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheForkliftsExerciseShowsItsForkMiniCameraOnItsMonitorOnlyOutsideVR(bool vr)
        {
            UnityEngine.XR.XRDevice.isPresent = vr;
            Start(Mode.Debug, "SCENARIO=Quarry", "VEHICLE_TYPE=Forklift", "SESSION_TIME=60");
            RunUntil(() => GameObject.Find("InGameScreen") != null);

            GameObject screen = GameObject.Find("ForkMiniCameraDashboard");
            // The dashboard canvas sits on display 0 whether or not VR is present.
            Assert.Equal(0, screen.GetComponent<Canvas>().targetDisplay);
            // Outside VR the dashboard has its screen component and the mini camera panel. In VR
            // it has neither.
            Assert.Equal(vr, screen.GetComponent<HSCR_ForkMiniCameraDashboard>() == null);
            Assert.Equal(!vr, screen.transform.Find("ForkMiniCameraPanel(Clone)") != null);
        }
    }
}
