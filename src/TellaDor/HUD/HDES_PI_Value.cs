/*
 * Pairs an action id, tagged with ActionIdProperty over RewiredActions, with a pressed time value.
 */
using UnityEngine;
using Rewired;
using Hs.UI;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_Value : AbstractHComponentDescriptor
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int actionId;
        public float pressedTime;
    }
}
