/*
 * Wraps the TextMeshPro text that shows the in-game timer.
 */
using TMPro;

namespace TellaDor.HUD
{
    public class HDES_IG_Timer : AbstractHComponentDescriptor
    {
        public TMP_Text TimerText;
    }
}
