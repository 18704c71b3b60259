/*
 * Camera streaming and browser references: an info text and object, a PlayVLC component, the
 * foscamButtonOff button with its matching on image, and a browser button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_CamStreamingAndBrowser : AbstractHComponentDescriptor
    {
        public Text infoText;
        public GameObject infoGO;
        public PlayVLC PlayVlc;
        public Button foscamButtonOff;
        public Image foscamButtonOn;
        public Button BrowserButton;
    }
}
