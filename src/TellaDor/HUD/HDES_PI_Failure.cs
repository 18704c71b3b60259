/*
 * A restore button plus a list of breakdown selectables, all typed as BreakdownSelectable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace TellaDor.HUD
{
    public class HDES_PI_Failure : AbstractHComponentDescriptor
    {
        public BreakdownSelectable restoreButton;
        public List<BreakdownSelectable> BreakdownSelectables;
    }
}
