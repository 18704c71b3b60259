/*
 * Gives scripts waiting, exercise ending and a clock measured from a static startTime that the
 * first Timer construction sets and all later instances share.
 */
using Zenject;
using MojoSharp.Context;
using MojoSharp.Utils;
using TellaDor.Services;
using System;

namespace MojoSharp.Machine
{
    public class Timer : Class
    {
        [Inject] ITrainingManagerSceneService tmService;

        private static DateTime startTime;

        public Timer(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm,
            stack, context, mainThread)
        {
            
            // DateTime.MinValue is the static field's default, so only the first construction sets
            // it.
            if (startTime == DateTime.MinValue)
            {
                startTime = System.DateTime.Now;
                    
            }

        }
        
        [ClassMethod("void", "float seconds", "Waits indicated seconds before continuing execution")]
        public void WaitSeconds()
        {
            ThreadUtils.Sleep(Stack.PopNumber());
        }

        [ClassMethod("void", "", "Finishes current exercise")]
        public void FinishExercise()
        {
            MainThread.Execute(() => tmService.EndExercise());
        }
        
        [ClassMethod("float", "", "Returns float timestamp in milliseconds")]
        public void Timestamp()
        {
            // Pushes TotalSeconds of the elapsed span; for example, 2.5 seconds after startTime it
            // pushes 2.5.
            TimeSpan timeSpan = new TimeSpan(DateTime.Now.Subtract(startTime).Ticks);
            Stack.Push(timeSpan.TotalSeconds);
        }
    }
}
