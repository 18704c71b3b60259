using System;
using TellaDor.Services;
using UnityEngine;

namespace TellaDor.HUD
{
    public interface IPopupData
    {
        string title { get; }

        string message { get; }
    }

    public interface IPopupPanel : IStackable
    {
        IGUIService guiManager { get; set; }

        GameObject firtSelectedObject { get; }

        void Show(IPopupData data);

        void Show(IPopupData data, Func<string, bool> callback);

        void Close();
    }

    /// <summary>
    /// The signal a dialog button sends; its name is the signal text.
    /// </summary>
    public enum DIALOG_SIGNAL
    {
        ACCEPT,
        CANCEL
    }
}
