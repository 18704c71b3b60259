/*
 * General panel descriptor that holds only its title text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_GeneralPanel : AbstractHComponentDescriptor
    {
        public Text Title;
    }
}
