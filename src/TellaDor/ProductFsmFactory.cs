using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TellaDor.PlayMaker;
using TellaDor.PlayMaker.Actions;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor
{
    /// <summary>
    /// Creates each of the product's FSMs once, on an object that outlives the scenes, and injects
    /// their actions; later calls return the same object.
    /// </summary>
    public class ProductFsmFactory
    {
        [Inject]
        private DiContainer _container;

        [Inject]
        private TellaDor.SimulatorModes.ISimulatorModes _simulatorModes;

        private GameObject _loginFsm;
        private GameObject _simulatorFsm;

        public GameObject CreateLoginFsm()
        {
            if (!_loginFsm)
            {
                _loginFsm = Create(LoginFsm());
            }
            return _loginFsm;
        }

        public GameObject CreateSimulatorFsm()
        {
            if (!_simulatorFsm)
            {
                _simulatorFsm = Create(_simulatorModes.IsInstructorMode() ? InstructorStationFsm() : SimulatorFsm(), typeof(PIError));
            }
            return _simulatorFsm;
        }

        /// <summary>
        /// The menus: choose login or demo, log in (the keyboard typing while the user's name is
        /// asked; a fingerprint read logs in too, a failed one asks again), then the free practice
        /// menu (the keyboard back to driving), whose accept asks
        /// for confirmation in a popup (for an exercise of a teaching plan, after the teaching
        /// plan's screen, in the plan's own popup) before the simulator loads the exercise scene; in VR the simulator is seen
        /// in the headset and the monitors go blank. When the exercise ends the menu scene loads
        /// again behind the loading screen, then the free practice menu shows.
        /// </summary>
        private static Fsm LoginFsm()
        {
            return new Fsm("Login",
                new FsmState("ChooseLoginOrDemo", Screen("ChooseLoginOrDemoScreen")).To("Login", "Login").To("Demo", "FreePractice"),
                new FsmState("Login", Screen("LoginScreen"), new SetKeyboardModeAction { KeyboadMode = KeyboarMode.Typing })
                    .To("Accept", "FreePractice").To("Fingerprint", "ReadFingerprint").To("Back", "ChooseLoginOrDemo"),
                new FsmState("ReadFingerprint", new ReadFingerprintAction
                {
                    EventSuccess = new FsmEvent("Accept"),
                    EventError = new FsmEvent("Error"),
                    FingerprintFIR = new FsmString { Name = "FingerprintFIR" },
                    Fingerprint64WSQ = new FsmString { Name = "Fingerprint64WSQ" },
                    FingerprintBase64JPG = new FsmString { Name = "FingerprintBase64JPG" }
                }).To("Accept", "FreePractice").To("Error", "Login"),
                new FsmState("FreePractice", Screen("FreePracticeScreen"), new SetKeyboardModeAction { KeyboadMode = KeyboarMode.Driving }).To(Fsm.FinishedEvent, "FreePracticeMenu"),
                new FsmState("FreePracticeMenu").To("Accept", "SelectConfirm").To("Back", "ChooseLoginOrDemo"),
                new FsmState("SelectConfirm", new SelectConfirmMenuAction
                {
                    IsTeachingPlan = new FsmBool { Name = "IsTeachingPlan" },
                    ShowFreePracticeScreen = new FsmEvent("FREE_PRACTICE"),
                    ShowTeachingPlanScreen = new FsmEvent("TEACHING_PLAN")
                }).To("FREE_PRACTICE", "ConfirmExercise").To("TEACHING_PLAN", "TeachingPlan"),
                new FsmState("TeachingPlan", Screen("ExercisesTeachingPlanScreen")).To("Accept", "ConfirmTeachingPlan").To("Back", "FreePractice"),
                Popup("ConfirmExercise", "Locution_StartExercise", "Locution_StartExerciseQuestion").To("ACCEPT", "LoadingSimulator").To("CANCEL", "FreePracticeMenu"),
                Popup("ConfirmTeachingPlan", "Locution_StartExercise", "Locution_StartTeachingPlanQuestion").To("ACCEPT", "LoadingSimulator").To("CANCEL", "FreePracticeMenu"),
                new FsmState("LoadingSimulator", Screen("LoadingSimulatorScreen"), new GUIServiceEnableMonitorsAction { enable = false },
                    ExerciseScene()).To("gExerciseEnd", "LoadingMenu"),
                new FsmState("LoadingMenu", Screen("LoadingSimulatorScreen"), new LoadLevel { levelName = new FsmString { Value = "MenuScene" }, async = true },
                    new GUIServiceEnableMonitorsAction { enable = true })
                    .To(Fsm.FinishedEvent, "FreePractice"));
        }

        /// <summary>
        /// The simulator: whether the head tracker is ready (EnableHT); an error of the instructor
        /// post is shown in a popup until accepted.
        /// </summary>
        private static Fsm SimulatorFsm()
        {
            return new Fsm("Simulator",
                new FsmState("Idle", new HeadTrackingAction { EnableHT = new FsmBool { Name = "EnableHT" } }).To("gPIError", "PIError"),
                Popup("PIError", "Locution_PIError", "Locution_PIErrorMessage").To("ACCEPT", "Idle").To("CANCEL", "Idle"));
        }

        /// <summary>
        /// The instructor's station: the sessions the simulators host; joining one opens the
        /// joined exercise in the exercise scene, and a simulator's replays list its recorded
        /// sessions, one of which is downloaded and opened there.
        /// </summary>
        private static Fsm InstructorStationFsm()
        {
            return new Fsm("Station",
                new FsmState("Sessions", Screen("SimulatorSessionsScreen")).To("Join", "Joined").To("Replay", "Replays"),
                new FsmState("Joined", ExerciseScene()),
                new FsmState("Replays", Screen("SimulatorReplaysScreen")).To("Connect", "OpenReplay"),
                new FsmState("OpenReplay", ExerciseScene()));
        }

        private static FsmState Popup(string stateName, string title, string message)
        {
            FsmObject popupData = new FsmObject { Name = "PopupData" };
            return new FsmState(stateName,
                new GUIServiceCreatePopupDataAction { Title = title, Message = message, PopupDataContainer = popupData },
                new GUIServiceShowPopupAction { PopupData = popupData, PrefabName = GUIService.DefaultPopupPrefab });
        }

        private static FsmStateAction ExerciseScene()
        {
            return new LoadLevel { levelName = new FsmString { Value = "SimulationScene" } };
        }

        private static FsmStateAction Screen(string screenName)
        {
            return new GUIServiceChangeScreenAction { ScreenNameID = screenName, ScreenData = new FsmObject() };
        }

        private GameObject Create(Fsm fsm, params System.Type[] components)
        {
            GameObject fsmObject = new GameObject(fsm.Name + " FSM");
            Object.DontDestroyOnLoad(fsmObject);
            fsmObject.AddComponent<PlayMakerFSM>().Fsm = fsm;
            foreach (System.Type component in components)
            {
                fsmObject.AddComponent(component);
            }
            _container.InjectGameObject(fsmObject.AddComponent<FsmInjector>().gameObject);
            return fsmObject;
        }
    }
}
