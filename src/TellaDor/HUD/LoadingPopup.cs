/*
 * Shows a plain title and a localized message without calling the base Show. Any callback runs at
 * once with an empty string.
 */
using UnityEngine;
using System;

namespace TellaDor.HUD
{
public class LoadingPopup : SimplePopup
{
    public override void Show(IPopupData data)
    {
        Show(data, null);
    }

    public override void Show(IPopupData data, Func<string, bool> callback)
    {
        if(ObjectUtil.IsNotNull(titleLabel))
        {
            titleLabel.text = data.title;
            // An empty or null title hides the title label.
            HUDTools.SetActive(titleLabel.gameObject, !string.IsNullOrEmpty(data.title));
        }
        messageLabel.text = _localization.Get(data.message);

        callback?.Invoke (string.Empty);

        CheckFontsAccordingResolution();
    }
}
}
