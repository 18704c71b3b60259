/*
 * Adjusts objective scores and the goals panel from scripts. Increase and Decrease pop an
 * objective id and, on the main thread, change its score by one in Context.Objectives, tagged with
 * the time manager's formatted current time.
 */
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using Zenject;
using MojoSharp.Context;

namespace MojoSharp.Machine
{
    public class Objective : Class
    {
        [Inject] private TellaDor.SMKTimeManager timeManager;

        [InjectOptional] ITrainingManagerGlobalService tmService;

        public Objective(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm, stack,
            context, mainThread)
        {
        }

        [ClassMethod("void", "string objectiveId", "Increase the objective score by one")]
        public void Increase()
        {
            var objectiveId = Stack.PopString();
            // The time is read inside the lambda, so it records when the main thread runs the
            // change, not when the script made the call.
            MainThread.Execute(() => Context.Objectives.Increase(objectiveId, timeManager.GetFormattedCurrentTime()));
        }

        [ClassMethod("void", "string objectiveId", "Decrease the objective score by one")]
        public void Decrease()
        {
            var objectiveId = Stack.PopString();
            MainThread.Execute(() => Context.Objectives.Decrease(objectiveId, timeManager.GetFormattedCurrentTime()));
        }

        [ClassMethod("void", "bool display", "Set goals' panel visibility")]
        public void ShowPanel()
        {
            bool display = Stack.PopBoolean();
            MainThread.Execute(() => tmService.SetDisplayObjectives(display));
        }
    }
}
