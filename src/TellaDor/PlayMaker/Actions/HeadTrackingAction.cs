/*
 * Writes into EnableHT whether the head-tracking service is ready, setting it to true or false on
 * every entry.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK HeadTracking")]
    public class HeadTrackingAction : HeadTrackingFsmStateAction
    {
        public FsmBool EnableHT;

        public override void ExecuteHeadTrackingOperation()
        {
            if (HeadTrackingService.IsServiceReady) EnableHT.Value = true;
            else EnableHT.Value = false;
        }
    }
}
