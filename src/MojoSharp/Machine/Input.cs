/*
 * Blocks a script until a named input action is pressed: WaitAction subscribes a one-time handler
 * for the action's id and waits on the pressed flag, which OnButtonPressed sets after removing
 * itself.
 */
using TellaDor.Services;
using TellaDor.Services.Keyboard;
using Zenject;
using MojoSharp.Context;
using MojoSharp.Utils;

namespace MojoSharp.Machine
{
    public class Input : Class
    {
        [Inject] private IInputService inputService;
        private bool pressed;

        public Input(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm, stack,
            context, mainThread)
        {
        }

        [ClassMethod("void", "string action", "Wait until action input is pressed. Possible values: Continue")]
        public void WaitAction()
        {
            // Reset before subscribing so that a true left over from an earlier wait doesn't end
            // this one at once.
            pressed = false;
            string action = this.Stack.PopString();
            int id = inputService.GetActionId(action);
            inputService.SubscribeButtonPressed(OnButtonPressed, id);
            ThreadUtils.WaitUntilTrue(ref pressed, DeltaTime);
        }

        private void OnButtonPressed(InputEventData obj)
        {
            inputService.UnsubscribeButtonPressed(OnButtonPressed, obj.GetActionId());
            pressed = true;
        }
    }
}
