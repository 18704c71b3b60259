/*
 * Contract for stackable popups: show data with an optional string-to-bool button callback, close,
 * and report the first object to select.
 */
using System;
using TellaDor.Services;
using UnityEngine;

namespace TellaDor.HUD
{
    public interface IPopupPanel : IStackable
    {
        IGUIService guiManager { get; set; }

        GameObject firtSelectedObject { get; }

        void Show(IPopupData data);

        void Show(IPopupData data, Func<string, bool> callback);

        void Close();
    }
}
