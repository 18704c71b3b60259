/*
 * Shows localized title and message text, gives the callback to every HDialogButton, fits the text
 * to the screen and brings the popup to the front. GoBack and GoFront dim and disable it, or
 * restore and focus it, through its CanvasGroup when it is stacked under or over another panel;
 * Close only deactivates the GameObject.
 */
using System;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// A popup with a title, a message and dialog buttons; each button's signal goes to the
    /// callback given when the popup is shown.
    /// </summary>
    public class SimplePopup : AbstractHComponent, IPopupPanel
    {
        private const int ReferenceScreenHeight = 1080;

        public Text titleLabel;
        public Text messageLabel;
        public Color InfractionCategoryColor = Color.red;
        public Color PraxisCategoryColor = Color.blue;

        public IGUIService guiManager { get; set; }

        public GameObject firtSelectedObject
        {
            get
            {
                // Without the includeInactive flag only active buttons are found, so focus goes to
                // the first visible button, or to null when there is none.
                HDialogButton button = GetComponentInChildren<HDialogButton>();
                return button != null ? button.gameObject : null;
            }
        }

        public virtual void Show(IPopupData data)
        {
            Show(data, null);
        }

        public virtual void Show(IPopupData data, Func<string, bool> callback)
        {
            if (ObjectUtil.IsNotNull(titleLabel))
            {
                titleLabel.text = _localization.Get(data.title);
                // A null or empty title hides its label, and a popup without a title label skips
                // this step.
                HUDTools.SetActive(titleLabel.gameObject, !string.IsNullOrEmpty(data.title));
            }
            messageLabel.text = _localization.Get(data.message);
            // Inactive buttons are included so that one shown later still reports to this
            // callback, which replaces the callback from any earlier Show.
            foreach (HDialogButton button in GetComponentsInChildren<HDialogButton>(true))
            {
                button.signalCallback = callback;
            }
            CheckFontsAccordingResolution();
            GoFront();
        }

        public virtual void Close()
        {
            HUDTools.SetActive(gameObject, false);
        }

        public void GoBack()
        {
            SetInteractable(false);
        }

        public void GoFront()
        {
            SetInteractable(true);
            EventSystem.current.SetSelectedGameObject(firtSelectedObject);
        }

        /// <summary>
        /// Below the reference height the message shrinks to fit its box.
        /// </summary>
        protected void CheckFontsAccordingResolution()
        {
            messageLabel.resizeTextForBestFit = Screen.height < ReferenceScreenHeight;
        }

        private void SetInteractable(bool front)
        {
            CanvasGroup group = GetComponent<CanvasGroup>();
            if (group != null)
            {
                // Behind another panel the popup shows at half opacity and takes no clicks;
                // without a CanvasGroup these calls do nothing.
                group.alpha = front ? 1f : 0.5f;
                group.interactable = front;
                group.blocksRaycasts = front;
            }
        }
    }
}
