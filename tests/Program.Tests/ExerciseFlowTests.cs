using System.Linq;
using HutongGames.PlayMaker;
using TellaDor;
using TellaDor.PlayMaker.Actions;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.SimulatorModes;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ExerciseFlowTests : EngineTest
    {
        private Fsm ExerciseFsm => Object.FindObjectsOfType<PlayMakerFSM>().Single(f => f.FsmName == "Exercise").Fsm;

        private void StartExercise(params string[] parameters)
        {
            Start(Mode.Debug, new[] { "SCENARIO=Circuit", "VEHICLE_TYPE=Car" }.Concat(parameters).ToArray());
            RunUntil(() => Object.FindObjectsOfType<PlayMakerFSM>().Any(f => f.FsmName == "Exercise") && ExerciseFsm.ActiveStateName == "Exercise");
        }

        [Fact]
        public void AnExerciseRunsFromLoadCompleteToItsResultInTheContextOnEscape()
        {
            StartExercise("LICENSE_POINTS=10");
            StatisticsAndInfractionsTests.Drive();
            Assert.Equal("Exercise", ExerciseFsm.ActiveStateName);

            Press("Escape");

            Assert.Equal("End", ExerciseFsm.ActiveStateName);
            var result = Resolve<IContextService>().GetVariableValue<ExerciseResult>("ExerciseResults");
            Assert.Equal(new[] { InfractionId.WrongGearShift, InfractionId.AggressiveDriving }, result.Infractions.Select(i => i.Id));
            Assert.Equal(10, result.StartingPoints);
            Assert.Equal(8, result.EndPoints);
            Assert.Null(result.Goals);
            Assert.True(Resolve<SMKTimeManager>().IsInfinite);
            Scene.Dispose();
            Scene = null;
            Assert.Equal("1", result.Statistics["WRONG_GEARSHIFTS"]);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TheExitButtonAndAnInstructorPostErrorEndTheExerciseToo(bool exit)
        {
            StartExercise();
            if (exit)
            {
                Resolve<ExitGUIControlSignal>().Fire();
            }
            else
            {
                Resolve<ErrorGUIControlSignal>().Fire("lost");
            }
            Assert.Equal("End", ExerciseFsm.ActiveStateName);
            Assert.NotNull(Resolve<IContextService>().GetVariableValue<ExerciseResult>("ExerciseResults"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheExerciseTimeEndsAtItsLimitUnlessTheExerciseIsLeftBefore(bool escape)
        {
            StartExercise("EXERCISE_TIME=0.5");
            bool completed = false;
            Resolve<SMKTimeManager>().OnExerciseCompleted += () => completed = true;
            float start = Time.time;
            if (escape)
            {
                Press("Escape");
                EngineLoop.Run(60);
                Assert.False(completed);
            }
            else
            {
                RunUntil(() => completed);
                Assert.InRange(Time.time - start, 0.5f, 0.55f);
            }
        }
    }
}
