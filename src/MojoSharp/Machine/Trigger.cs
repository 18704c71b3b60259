/*
 * Lets a script switch a named trigger's GameObject on or off: the change is queued on the main
 * thread, and the script thread then waits a frame before continuing.
 */
using UnityEngine;
using MojoSharp.Context;
using MojoSharp.Utils;

namespace MojoSharp.Machine
{
    public class Trigger : Class
    {
        public Trigger(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm,
            stack, context, mainThread)
        {
        }

        [ClassMethod("void", "string triggerName, bool enable", "Enable/disable the trigger based on 'enable' value.")]
        public void Enable()
        {
            bool status = Stack.PopBoolean();
            string triggerName = Stack.PopString();
            MainThread.Execute(() => SetEnabled(triggerName, status));
            // Sometimes the trigger was enabled/disabled after other instructions
            WaitUntilNextFrame();
        }

        private void SetEnabled(string triggerName, bool status)
        {
            GameObject trigger = Context.GetSmartObject(triggerName).ParentObject;
            // A smart object without a parent GameObject is skipped without an error.
            if (trigger != null)
            {
                trigger.SetActive(status);
            }
        }
    }
}
