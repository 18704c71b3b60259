/*
 * Plays spoken locutions from scripts, showing the matching message while each one speaks. Play
 * and PlayOneShot pop their arguments and hand off to PlayLocution, which stops the current
 * locution, attaches OnSpeaked, and queues showing and speaking on the main thread. OnSpeaked
 * hides the message, detaches itself and sets played, which a waiting call blocks on. PlayOneShot
 * records ids in Context.Locutions, and Restart clears that record.
 */
using TellaDor.Services.Locutions;
using Zenject;
using TellaDor.Services;
using MojoSharp.Context;
using MojoSharp.Utils;

namespace MojoSharp.Machine
{
    public class Locution : Class
    {
        [Inject]
        private IGlobalLocutionService locutionService;

        [Inject]
        private IGUIService guiService;

        private bool played;

        public Locution(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(
            vm, stack, context, mainThread)
        {
        }

        [ClassMethod("void", "string locutionToPlay, bool wait",
            "Play the selected locution. If there's any locution playing, it will stop. " +
            "‘wait’ is used to stop script execution until locution is played")]
        public void Play()
        {
            // wait is the last parameter, so it is popped before the locution id.
            bool wait = Stack.PopBoolean();
            string locution = Stack.PopString();
            PlayLocution(locution, wait);
        }

        [ClassMethod("void", "string locutionToPlay, bool wait",
            "Play the selected locution just once. To play it again you have to do a Locution.Restart(). " +
            "If there's any locution playing, it will stop.")]
        public void PlayOneShot()
        {
            bool wait = Stack.PopBoolean();
            string locutionId = Stack.PopString();
            // The id is recorded before playing, so a second call with the same id returns early
            // until Restart clears the record.
            if (Context.Locutions.AlreadyPlayed(locutionId))
            {
                return;
            }

            Context.Locutions.SetPlayed(locutionId);
            PlayLocution(locutionId, wait);
        }

        [ClassMethod("void", "", "Allow to play again any locution")]
        public void Restart()
        {
            Context.Locutions.Clear();
        }

        [ClassMethod("void", "", "Stop the locution being played, if any")]
        public void Stop()
        {
            MainThread.Execute(locutionService.Stop);
        }

        private void PlayLocution(string id, bool wait)
        {
            // A null or empty id plays nothing, and no handler is attached.
            if (string.IsNullOrEmpty(id))
            {
                return;
            }

            MainThread.Execute(locutionService.Stop);
            // Pauses 0.1 seconds after queuing Stop, before the new locution is set up.
            ThreadUtils.Sleep(0.1f);
            // ASYNC.
            played = false;
            // The completion handler is attached before showing and speaking are queued to the
            // main thread, so a speak that ends at once is not missed.
            locutionService.OnSpeakCompleted += OnSpeaked;
            MainThread.Execute(() => { PlayAndShowMessage(id); });
            // Without wait the method returns while OnSpeaked is still attached; the handler
            // detaches itself when the speech completes.
            if (!wait)
            {
                return;
            }

            ThreadUtils.WaitUntilTrue(ref played, DeltaTime);
        }

        private void PlayAndShowMessage(string id)
        {
            guiService.ShowMessage(id);
            locutionService.Speak(id);
        }

        private void OnSpeaked()
        {
            MainThread.Execute(guiService.HideMessage);
            locutionService.OnSpeakCompleted -= OnSpeaked;
            played = true;
        }
    }
}
