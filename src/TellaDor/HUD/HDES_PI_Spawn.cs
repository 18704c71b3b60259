/*
 * Spawn controls: a list of spawn point buttons, front and back spawn selectables, and the rect of
 * the instructor position category.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_Spawn : AbstractHComponentDescriptor
    {
        public List<Selectable> SpawnButtons;
        public Selectable SpawnFrontSelectable;
        public Selectable SpawnBackSelectable;
        public RectTransform InstructorPositionCategory;
    }
}
