using MojoSharp.Machine;
using MojoSharp.Utils;
using UnityEngine;
using Zenject;

namespace MojoSharp
{
    /// <summary>
    /// The script machine of the scene: its shared context; once a frame it runs the main-thread
    /// work that script threads queued, then lets the scripts run on.
    /// </summary>
    public class MojoManager : MonoBehaviour
    {
        [Inject] private DiContainer container;

        private VirtualMachine vm;

        public Context.Context Context { get; } = new Context.Context();
        public MainThreadHelper MainThread { get; } = new MainThreadHelper();

        public VirtualMachine VM
        {
            get { return vm ?? (vm = new VirtualMachine(Context, MainThread, container)); }
        }

        public void Update()
        {
            MainThread.RunPending();
            ThreadUtils.RunScriptsForFrame();
        }
    }
}
