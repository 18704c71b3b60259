/*
 * Exercises the path from the login menu into a driving exercise and back out. The demo button and
 * the confirmation popups lead the login FSM into the Exercise FSM, which loads the Circuit_Core
 * scene and a main vehicle. Escape, the exit signal, an instructor post error or the session time
 * limit then move the Exercise FSM to End, where an ExerciseResult is left in the context service.
 * The tests poll FSM state names and found objects through RunUntil while loading proceeds.
 */
using System.Linq;
using HutongGames.PlayMaker;
using TellaDor;
using TellaDor.PlayMaker.Actions;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VehicleDynamics;
using Zenject;
using Xunit;

namespace Tests
{
    public class ExerciseFlowTests : EngineTest
    {
        /// <summary>
        /// Finds the single PlayMaker FSM named "Exercise" and yields its Fsm, or null when none is
        /// loaded, so the waits and the Assert.Null after leaving can poll it. SingleOrDefault
        /// throws if two such FSMs exist.
        /// </summary>
        private static Fsm ExerciseFsm => Object.FindObjectsOfType<PlayMakerFSM>().SingleOrDefault(f => f.FsmName == "Exercise")?.Fsm;

        private Fsm LoginFsm => Resolve<ProductFsmFactory>().CreateLoginFsm().GetComponent<PlayMakerFSM>().Fsm;

        /// <summary>
        /// Starts in debug mode on the Circuit scenario with a car, with any extra parameters
        /// appended after those two, and waits until the exercise FSM is in its Exercise state.
        /// </summary>
        private void StartExercise(params string[] parameters)
        {
            Start(Mode.Debug, new[] { "SCENARIO=Circuit", "VEHICLE_TYPE=Car" }.Concat(parameters).ToArray());
            RunUntil(() => ExerciseFsm?.ActiveState?.Name == "Exercise");
        }

        [Theory]
        [InlineData(false, "Start the free practice exercise?")]
        [InlineData(true, "Start the teaching plan exercise?")]
        public void TheMenuConfirmsTheExerciseByItsKindThenLoadsTheExerciseSceneWithTheChosenParameters(bool teachingPlan, string question)
        {
            MenuMode = Mode.Debug;
            StartMenu();
            RunUntil(() => GameObject.Find("DemoButton") != null);
            // The confirm action's teaching-plan flag is set on the login FSM before the demo
            // button is clicked, so the popup question below matches the chosen kind.
            LoginFsm.States.Single(s => s.Name == "SelectConfirm").Actions.OfType<SelectConfirmMenuAction>().Single().IsTeachingPlan.Value = teachingPlan;
            EventSystem.current.Click("DemoButton");
            RunUntil(() => LoginFsm.ActiveState?.Name == "FreePracticeMenu");
            EventSystem.current.Click("AcceptButton");
            // A teaching plan adds a screen of its own, which must be accepted before the
            // confirmation popup appears.
            if (teachingPlan)
            {
                RunUntil(() => GameObject.Find("ExercisesTeachingPlanScreen") != null);
                EventSystem.current.Click("AcceptButton");
            }
            RunUntil(() => GameObject.Find("DefaultPopupPrefab") != null);
            Assert.Contains(question, UIRenderer.Render());

            EventSystem.current.Click("AcceptButton");
            RunUntil(() => ExerciseFsm?.ActiveState?.Name == "Exercise");
            Assert.True(SceneManager.GetSceneByName("Circuit_Core").isLoaded);
            Assert.NotNull(Object.FindObjectOfType<SceneContext>().Container.Resolve<IVehicleService>().MainVehicle);
        }

        [Fact]
        public void AnEndedExerciseGoesBackToTheMenuFromWhichAnotherStarts()
        {
            var errors = new System.Collections.Generic.List<string>();
            // Every log entry other than Log or Warning, such as errors, asserts and exceptions,
            // is collected so the two round trips can be checked to have logged none.
            Application.logMessageReceived += (message, stack, type) =>
            {
                if (type != LogType.Log && type != LogType.Warning)
                {
                    errors.Add(message);
                }
            };
            StartMenu();
            RunUntil(() => GameObject.Find("DemoButton") != null);
            EventSystem.current.Click("DemoButton");
            // Two passes show that the menu reached after leaving one exercise can start the next.
            for (int exercise = 0; exercise < 2; exercise++)
            {
                RunUntil(() => LoginFsm.ActiveState?.Name == "FreePracticeMenu");
                EventSystem.current.Click("AcceptButton");
                RunUntil(() => GameObject.Find("DefaultPopupPrefab") != null);
                EventSystem.current.Click("AcceptButton");
                RunUntil(() => ExerciseFsm?.ActiveState?.Name == "Exercise");
                Assert.True(SceneManager.GetSceneByName("Circuit_Core").isLoaded);

                Press("Escape");
                RunUntil(() => LoginFsm.ActiveState?.Name == "FreePracticeMenu");
                Assert.Null(ExerciseFsm);
                Assert.False(SceneManager.GetSceneByName("Circuit_Core").isLoaded);
                Assert.Contains("Free practice", UIRenderer.Render());
            }
            Assert.Empty(errors);
        }

        [Fact]
        public void AnExerciseRunsFromLoadCompleteToItsResultInTheContextOnEscape()
        {
            // Ten starting points, less the two infractions that Drive causes, end at 8, as
            // asserted below.
            StartExercise("LICENSE_POINTS=10");
            StatisticsAndInfractionsTests.Drive();
            Assert.Equal("Exercise", ExerciseFsm.ActiveState?.Name);

            Press("Escape");

            Assert.Equal("End", ExerciseFsm.ActiveState?.Name);
            var result = Resolve<IContextService>().GetVariableValue<ExerciseResult>("ExerciseResults");
            Assert.Equal(new[] { InfractionId.WrongGearShift, InfractionId.AggressiveDriving }, result.Infractions.Select(i => i.Id));
            Assert.Equal(10, result.StartingPoints);
            Assert.Equal(8, result.EndPoints);
            Assert.Null(result.Goals);
            Assert.True(Resolve<SMKTimeManager>().IsInfinite);
            // The statistics are read only after the scene is disposed, so the result must keep
            // them without the live scene.
            Scene.Dispose();
            Scene = null;
            Assert.Equal("1", result.Statistics["WRONG_GEARSHIFTS"]);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TheExitButtonAndAnInstructorPostErrorEndTheExerciseTooAndTheErrorIsShown(bool exit)
        {
            StartExercise();
            var simulator = Resolve<ProductFsmFactory>().CreateSimulatorFsm().GetComponent<PlayMakerFSM>().Fsm;
            EngineLoop.Step();
            if (exit)
            {
                Resolve<ExitGUIControlSignal>().Fire();
            }
            else
            {
                Resolve<ErrorGUIControlSignal>().Fire("lost");
            }
            EngineLoop.Step();
            Assert.Equal("End", ExerciseFsm.ActiveState?.Name);
            Assert.NotNull(Resolve<IContextService>().GetVariableValue<ExerciseResult>("ExerciseResults"));
            // Exit leaves the simulator Idle. The instructor post error puts it in PIError, and
            // only in that case is the error message rendered.
            Assert.Equal(exit ? "Idle" : "PIError", simulator.ActiveState?.Name);
            Assert.Equal(!exit, UIRenderer.Render().Contains("The instructor post reported an error."));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheExerciseTimeEndsAtItsLimitUnlessTheExerciseIsLeftBefore(bool escape)
        {
            // The session limit of "0,5" is expected to complete between 0.5 and 0.55 s after the
            // start.
            StartExercise("SESSION_TIME=0,5");
            bool completed = false;
            Resolve<SMKTimeManager>().OnExerciseCompleted += () => completed = true;
            float start = Time.time;
            if (escape)
            {
                // Leaving at once must stop the countdown, so 60 further frames pass without the
                // completion event.
                Press("Escape");
                Run(60);
                Assert.False(completed);
            }
            else
            {
                RunUntil(() => completed);
                Assert.InRange(Time.time - start, 0.5f, 0.55f);
                Assert.Equal("End", ExerciseFsm.ActiveState?.Name);
            }
        }
    }
}
