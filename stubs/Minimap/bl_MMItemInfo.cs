// Stand-in for the minimap asset: the data of an item shown on the map, its target and icon.
using System;
using UnityEngine;

namespace minimap
{
    [Serializable]
    public class bl_MMItemInfo
    {
        public Transform Target;
        public Sprite Icon;
    }
}
