/*
 * User behaviour selectables: four breathalyzer levels (none, low, medium, high) and three
 * tiredness levels (none, medium, high), so tiredness has no low level.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_UserBehavior : AbstractHComponentDescriptor
    {
        public Selectable NoneBreathalyzerSelectable;
        public Selectable LowBreathalyzerSelectable;
        public Selectable MediumBreathalyzerSelectable;
        public Selectable HighBreathalyzerSelectable;
        public Selectable NoneTirednessSelectable;
        public Selectable MediumTirednessSelectable;
        public Selectable HighTirednessSelectable;


    }
}
