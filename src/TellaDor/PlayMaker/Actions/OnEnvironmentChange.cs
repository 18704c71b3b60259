/*
 * Sends the Change event to the FSM each time the environment service reports a configuration
 * while this state is active. The handler is attached on entry and removed on exit, so it cannot
 * fire after the state is left.
 */
using HutongGames.PlayMaker;
using TellaDor.Services.EnvironmentService;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("Environment")]
    [Tooltip("Get an environment change")]
    public class OnEnvironmentChange : FsmStateAction
    {
        IEnvironmentService environmentService;
        public FsmEvent Change;

        [Inject]
        public void PostInject(IEnvironmentService environmentService)
        {
            this.environmentService = environmentService;
        }

        public override void OnEnter()
        {
            if (ObjectUtil.IsNotNull(environmentService))
                environmentService.OnEnvConfiguration += GetChanges;
        }

        public override void OnExit()
        {
            if (ObjectUtil.IsNotNull(environmentService))
                environmentService.OnEnvConfiguration -= GetChanges;
        }
        /// <summary>
        /// The configuration passed in is ignored; only the fact that a change happened is
        /// forwarded.
        /// </summary>
        void GetChanges(IEnvironmentConfiguration environmentConfiguration)
        {
            Fsm.Event(Change);
        }
    }
}
