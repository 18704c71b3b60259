/*
 * Starts and stops the scene's navigation system for scripts: Start resolves a trigger name to its
 * smart object's parent GameObject and passes it to the scene service's setNavigationSystemActive
 * callback on the main thread.
 */
using TellaDor.Services.TrainingManager;
using Zenject;
using UnityEngine;
using MojoSharp.Context;

namespace MojoSharp.Machine
{
    public class Navigation : Class
    {
        [Inject]
        private TrainingManagerSceneService _tmSceneryService;

        public Navigation(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm, stack, context, mainThread)
        {

        }

        [ClassMethod("void", "string triggerName", "Start navigation system following corresponding trigger")]
        public void Start()
        {
            var triggerName = Stack.PopString();
            
            // The lookup runs on the script thread; only the service invocation is queued to the
            // main thread.
            GameObject trigger = Context.GetSmartObject(triggerName).ParentObject;
            
            MainThread.Execute(() => {_tmSceneryService.setNavigationSystemActive.Invoke(trigger); });
        }

        [ClassMethod("void", "Navigation system stop and remove from screen")]
        public void Stop()
        {
            MainThread.Execute(() => { _tmSceneryService.stopNavigationSystem.Invoke(); });
        }
    }
}
