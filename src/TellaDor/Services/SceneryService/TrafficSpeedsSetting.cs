using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    /// <summary>
    /// Localized lane speeds: a lane whose max speed is an id here drives at the paired speed.
    /// </summary>
    public class TrafficSpeedsSetting : ScenerySetting
    {
        [Serializable]
        public class LaneSpeed
        {
            public int id;
            public int speed;
        }

        public List<LaneSpeed> speeds = new List<LaneSpeed>();
    }
}
