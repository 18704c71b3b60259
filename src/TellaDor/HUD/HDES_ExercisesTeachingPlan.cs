/*
 * Teaching plan references: the vertical list layout and the back control.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_ExercisesTeachingPlan : AbstractHComponentDescriptor
    {
        public VerticalLayoutGroup GridGameObject;
        public Selectable BackButton;
    }
}
