/*
 * Environment controls in three rows. Six weather buttons are typed as EnvironmentSelectable. Four
 * time-of-day buttons (day, sunset, night, dawn) and three intensity levels are plain Selectable.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_Environment : AbstractHComponentDescriptor
    {
        public EnvironmentSelectable SunnyButton;
        public EnvironmentSelectable RainyButton;
        public EnvironmentSelectable CloudyButton;
        public EnvironmentSelectable FrozenButton;
        public EnvironmentSelectable HailButton;
        public EnvironmentSelectable SnowButton;
        public Selectable DayButton;
        public Selectable SunsetButton;
        public Selectable NightButton;
        public Selectable DawnButton;
        public Selectable LowIntensityButton;
        public Selectable ModerateIntensityButton;
        public Selectable HighIntensityButton;
    }
}
