/*
 * Obstacle distance buttons for the difficult, immediate and easy settings, one selectable each.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_DistanceObstacles : AbstractHComponentDescriptor
    {
        public Selectable difficultDistanceButton;
        public Selectable immediateDistanceButton;
        public Selectable easyDistanceButton;
    }
}
