using HutongGames.PlayMaker;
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
                _simulatorFsm = Create(new Fsm("Simulator", new FsmState("Idle")));
            }
            return _simulatorFsm;
        }

        /// <summary>
        /// The menus: choose login or demo, log in, then the free practice menu, whose accept asks
        /// for confirmation in a popup before the simulator loads; in VR the simulator is seen in the
        /// headset and the monitors go blank.
        /// </summary>
        private static Fsm LoginFsm()
        {
            FsmObject popupData = new FsmObject { Name = "PopupData" };
            return new Fsm("Login",
                new FsmState("ChooseLoginOrDemo", Screen("ChooseLoginOrDemoScreen")).To("Login", "Login").To("Demo", "FreePractice"),
                new FsmState("Login", Screen("LoginScreen")).To("Accept", "FreePractice").To("Back", "ChooseLoginOrDemo"),
                new FsmState("FreePractice", Screen("FreePracticeScreen")).To(Fsm.FinishedEvent, "FreePracticeMenu"),
                new FsmState("FreePracticeMenu").To("Accept", "ConfirmExercise").To("Back", "ChooseLoginOrDemo"),
                new FsmState("ConfirmExercise",
                    new GUIServiceCreatePopupDataAction { Title = "Locution_StartExercise", Message = "Locution_StartExerciseQuestion", PopupDataContainer = popupData },
                    new GUIServiceShowPopupAction { PopupData = popupData, PrefabName = GUIService.DefaultPopupPrefab })
                    .To("ACCEPT", "LoadingSimulator").To("CANCEL", "FreePracticeMenu"),
                new FsmState("LoadingSimulator", Screen("LoadingSimulatorScreen"), new GUIServiceEnableMonitorsAction { enable = false }));
        }

        private static FsmStateAction Screen(string screenName)
        {
            return new GUIServiceChangeScreenAction { ScreenNameID = screenName, ScreenData = new FsmObject() };
        }

        private GameObject Create(Fsm fsm)
        {
            GameObject fsmObject = new GameObject(fsm.Name + " FSM");
            Object.DontDestroyOnLoad(fsmObject);
            fsmObject.AddComponent<PlayMakerFSM>().Fsm = fsm;
            _container.InjectGameObject(fsmObject.AddComponent<FsmInjector>().gameObject);
            return fsmObject;
        }
    }
}
