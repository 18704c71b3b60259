using TellaDor.HUD;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Shows the program's screens, popups and messages.
    /// </summary>
    public class GUIService : IGUIService
    {
        public void ShowMessage(IHUDMessage message)
        {
            Debug.Log("[Message] " + message.message);
        }
    }
}
