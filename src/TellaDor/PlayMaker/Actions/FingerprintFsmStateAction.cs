/*
 * Abstract base for fingerprint actions. It receives the fingerprint service by injection and runs
 * the subclass's ExecuteFingerprintOperation as soon as the state is entered.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    public abstract class FingerprintFsmStateAction : FsmStateAction
    {
        [Inject]
        protected IFingerprintService FingerprintService;

        public abstract void ExecuteFingerprintOperation();

        public override void OnEnter()
        {
            base.OnEnter();
            ExecuteFingerprintOperation();
        }
    }
}
