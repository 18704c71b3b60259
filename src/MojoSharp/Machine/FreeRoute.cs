/*
 * Script class that lets scripts play, show or hide, and stop a named route through an injected
 * runtime manager. Each method pops its arguments from the script's stack and hands the manager
 * call to the main thread.
 */
using MojoSharp.Context;
using RouteCreator;
using Zenject;

namespace MojoSharp.Machine
{
    public class FreeRoute : Class
    {
        /// <summary>
        /// Filled by VirtualMachine.GetInstance, which waits for injection before any method here
        /// runs.
        /// </summary>
        [Inject] private FreeRouteRuntimeManager _frRuntimeManager;

        public FreeRoute(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm,
            stack, context, mainThread)
        {
        }

        [ClassMethod("void", "string routeName", "Starts the free route from its first node.")]
        public void Play()
        {
            string routeName = Stack.PopString();
            MainThread.Execute(() => _frRuntimeManager.playRoute(routeName));
        }

        [ClassMethod("void", "string routeName, bool enable", "Shows or hides the free route's character.")]
        public void Enable()
        {
            // Arguments come off in reverse order: enable, pushed last, is popped before
            // routeName.
            bool enable = Stack.PopBoolean();
            string routeName = Stack.PopString();
            MainThread.Execute(() => _frRuntimeManager.Enable(routeName, enable));
        }

        [ClassMethod("void", "string routeName", "Stops the free route.")]
        public void Stop()
        {
            string routeName = Stack.PopString();
            MainThread.Execute(() => _frRuntimeManager.stopRoute(routeName));
        }
    }
}
