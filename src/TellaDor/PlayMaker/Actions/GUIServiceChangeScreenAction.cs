/*
 * Changes the GUI to the screen named ScreenNameID and passes ScreenData along when it holds an
 * object. The action finishes whether or not the change succeeds.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using System;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK GUIService")]
    public class GUIServiceChangeScreenAction : GUIFsmStateAction
    {
        public string ScreenNameID;
        public FsmObject ScreenData;
        public FsmEvent eventSendToError;

        public override void OnEnter()        
        {
            base.OnEnter();
            try
            {
                // When ScreenData is empty, the overload that takes no data is used.
                if (ScreenData.Value != null)
                {
                    object data = ScreenData.Value;
                    Debug.Log(logTag + " Changing to " + ScreenNameID);
                    guiService.ChangeScreen(ScreenNameID, data);
                }
                else
                {
                    Debug.Log(logTag + " Changing to " + ScreenNameID);
                    guiService.ChangeScreen(ScreenNameID);
                }
            }
            catch (Exception e)
            {
                // Any exception thrown by the screen change is logged and sent to
                // eventSendToError. The finally block still calls Finish afterwards.
                Debug.LogError(logTag + " " + e.Message + " " + e.StackTrace);
                Fsm.Event(eventSendToError);
            }
            finally
            {
                Finish();
            }
        }
    }
}
