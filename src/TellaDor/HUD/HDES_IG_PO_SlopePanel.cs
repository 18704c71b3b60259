/*
 * Holds a slope panel object and a separate slope text object.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public class HDES_IG_PO_SlopePanel : AbstractHComponentDescriptor
    {
        public GameObject SlopePanel;
        public GameObject SlopeText;
    }
}
