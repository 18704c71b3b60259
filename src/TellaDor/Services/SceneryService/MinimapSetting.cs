/*
 * Scenery setting type whose only added data is the Unity LayerMask MinimapLayers.
 */
using System;
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    [Serializable]
    public class MinimapSetting :ScenerySetting
    {
        public LayerMask MinimapLayers;
    }
}
