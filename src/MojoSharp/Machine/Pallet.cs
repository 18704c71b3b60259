/*
 * Answers from a script whether a named pallet is inside a named trigger, running the query on the
 * main thread and blocking the script thread until it has finished.
 */
using MojoSharp.Context;
using MojoSharp.Utils;
using TellaDor.Services.TrainingManager;
using Zenject;

namespace MojoSharp.Machine
{
    public class Pallet : Class
    {
        [InjectOptional] IIsInsideTriggerHelper _IItHelper;

        public Pallet(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm,
            stack, context, mainThread)
        {
        }
        
        [ClassMethod("bool", "string triggerName, string palletName", "Get if determined pallet is inside determined trigger")]
        public void IsInsideTrigger()
        {
            string palletName = Stack.PopString();
            string triggerName = Stack.PopString();
            
            // Both flags are written by the main-thread lambda and read on the script thread after
            // the wait.
            bool isInside = false;
            bool isInsideRetrieved = false;
            
            MainThread.Execute(() =>
                {
                    try
                    {
                        // Without the optional helper, the answer is false.
                        isInside = _IItHelper != null && _IItHelper.IsInsideTrigger(triggerName, palletName);
                    }
                    finally
                    {
                        // Set in finally so the wait below ends even if the query throws, leaving
                        // isInside false.
                        isInsideRetrieved = true;
                    }
                }
            );
            
            ThreadUtils.WaitUntilTrue(ref isInsideRetrieved, DeltaTime);
            
            Stack.Push(isInside);
        }
    }
}
