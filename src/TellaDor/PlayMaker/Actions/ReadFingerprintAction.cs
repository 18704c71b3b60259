/*
 * Starts a fingerprint read through the service and waits for its completion callback. On success
 * it copies three encoded fingerprint strings into FSM variables and sends EventSuccess; on
 * failure it sends EventError. The handler is removed when it first runs and again in OnExit, so a
 * read that finishes after the state is left does not reach this FSM.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK Fingerprint")]
    public class ReadFingerprintAction : FingerprintFsmStateAction
    {
        [UIHint(UIHint.Variable)]
        public FsmEvent EventSuccess, EventError;

        [UIHint(UIHint.Variable)]
        public FsmString FingerprintFIR;

        [UIHint(UIHint.Variable)]
        public FsmString Fingerprint64WSQ;

        [UIHint(UIHint.Variable)]
        public FsmString FingerprintBase64JPG;

        public override void ExecuteFingerprintOperation()
        {
            // The handler is attached before the read starts, so a completion that arrives during
            // the ReadFingerPrint call is still caught.
            FingerprintService.ReadFingerprintDone += OnFingerprintReaded;
            FingerprintService.ReadFingerPrint();
        }

        public override void OnExit()
        {
            FingerprintService.ReadFingerprintDone -= OnFingerprintReaded;
            base.OnExit();
        }

        private void OnFingerprintReaded(bool success)
        {
            FingerprintService.ReadFingerprintDone -= OnFingerprintReaded;
            if (success)
            {
                Debug.Log("Fingerprint reading successful");

                Fingerprint64WSQ.Value = FingerprintService.WSQFingerprint;
                FingerprintFIR.Value = FingerprintService.SocratesFingerprint;
                FingerprintBase64JPG.Value = FingerprintService.ProSimuladorFingerprint;
                // Finish runs before the success event. The failure branch never calls Finish, so
                // the action stays active unless EventError moves the FSM on.
                Finish();
                if (EventSuccess != null)
                    Fsm.Event(EventSuccess);
                else
                    Debug.Log("Fingerprint Success Event not defined");
            }
            else
            {
                Debug.LogError("Fingerprint Reading Failed");
                if (EventError != null)
                    Fsm.Event(EventError);
                else
                    Debug.LogError("Fingerprint Error Event not defined");
            }
        }
    }
}
