using MojoSharp.Utils;

namespace MojoSharp.Machine
{
    /// <summary>
    /// A script class: its [ClassMethod] methods are what scripts call as "Name.Method(...)".
    /// </summary>
    public abstract class Class
    {
        protected VirtualMachine VM { get; private set; }
        protected Stack Stack { get; private set; }
        protected Context.Context Context { get; private set; }
        protected MainThreadHelper MainThread { get; private set; }

        protected float DeltaTime { get { return VM.DeltaTime; } }

        protected Class(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread)
        {
            VM = vm;
            Stack = stack;
            Context = context;
            MainThread = mainThread;
        }

        /// <summary>
        /// Blocks the script thread until the main thread has run one more frame.
        /// </summary>
        protected void WaitUntilNextFrame()
        {
            bool done = false;
            MainThread.Execute(() => done = true);
            ThreadUtils.WaitUntilTrue(ref done, DeltaTime);
        }
    }
}
