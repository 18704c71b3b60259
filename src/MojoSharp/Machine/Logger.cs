/*
 * Exposes console logging and the indications-window message to scripts; Log writes straight from
 * the script thread, while ShowMessage and HideMessage go through MainThread because they call the
 * GUI service.
 */
using TellaDor.Services;
using MojoSharp.Context;
using UnityEngine;
using Zenject;

namespace MojoSharp.Machine
{
    public class Logger : Class
    {
        [Inject] private IGUIService guiService;

        public Logger(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm,
            stack, context, mainThread)
        {
        }

        [ClassMethod("HideMethod", "string message", "Log String to Console")]
        public void Log()
        {
            Debug.Log(Stack.PopString());
        }

        [ClassMethod("void", "string message", "Show message in the indications window")]
        public void ShowMessage()
        {
            // Popped before queuing, so the lambda captures this call's message.
            string message = this.Stack.PopString();
            MainThread.Execute(() => guiService.ShowMessage(message));
        }

        [ClassMethod("void", "", "Hide current message in the indications window")]
        public void HideMessage()
        {
            MainThread.Execute(() => guiService.HideMessage());
        }
    }
}
