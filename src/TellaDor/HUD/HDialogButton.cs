using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Component that manages the behavior of buttons that invoke an event on GUIService.
    /// </summary>
    public class HDialogButton : HButton
    {
        /// <summary>
        /// Signal to invoke the GUIService event. Defined from inspector for each instance.
        /// </summary>
        [SerializeField]
        private DIALOG_SIGNAL dialogSignal;
        /// <summary>
        /// Changing this at runtime changes the signal sent on the next click.
        /// </summary>
        public DIALOG_SIGNAL DialogSignal { get { return dialogSignal; } set { dialogSignal = value; } }

        /// <summary>
        /// Optional veto: gets the signal name and returns false to skip evaluating it; the popup
        /// is closed either way.
        /// </summary>
        public Func<string, bool> signalCallback;

        [Inject]
        protected void Initialize()
        {
            ButtonTitle.text = _localization.Get(ButtonTitle.text);
        }

        public override void ProcessOnClick()
        {
            bool apply = true;

            if (signalCallback != null)
            {
                apply = signalCallback.Invoke(dialogSignal.ToString());
            }

            if (_guiService != null && apply)
            {
                _guiService.EvaluatePopupSignal(dialogSignal.ToString());
            }

            // Runs whether or not the signal was applied, so every click closes the top popup; it
            // only needs _guiService to be present.
            if (_guiService != null)
            {
                _guiService.CloseLastPopup();
            }
        }

        public override void ProcessOnSelect()
        {
            base.ProcessOnSelect();
            // Also moves UI selection onto the Button so keyboard navigation starts from it.
            GetComponent<Button>().Select();
        }

        public override void ApplyData(object data)
        {                 
        }

        public override void RefreshData(object data)
        {
        }
    }
}
