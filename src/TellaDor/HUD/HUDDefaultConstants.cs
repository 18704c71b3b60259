/*
 * Shared UI colours, built with Unity's Color(r, g, b) constructor, so each channel runs from 0 to
 * 1 and alpha is always 1.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public static class HUDDefaultConstants
    {
        public static readonly Color SecurityColor = new Color(0.9f, 0.2f, 0.2f);
        public static readonly Color EfficiencyColor = new Color(1f, 0.75f, 0.1f);
        public static readonly Color GreenColor = new Color(0.2f, 0.8f, 0.2f);
        public static readonly Color OrangeColor = new Color(1f, 0.5f, 0f);
        public static readonly Color RedColor = new Color(0.9f, 0.1f, 0.1f);
        /// <summary>
        /// The background of every other row of a list.
        /// </summary>
        public static readonly Color BackgroundColorRow = new Color(0.9f, 0.9f, 0.9f);
    }
}
