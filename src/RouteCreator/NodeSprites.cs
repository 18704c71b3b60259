using System;
using UnityEngine;

namespace RouteCreator
{
    /// <summary>
    /// The sprites of a route node button: first, inner and last node, normal, hovered and pressed.
    /// </summary>
    [Serializable]
    public class NodeSprites
    {
        public Sprite initialNormal, initialHover, initialPressed;
        public Sprite middleNormal, middleHover, middlePressed;
        public Sprite finalNormal, finalHover, finalPressed;
        public Sprite onNodeCreation;
    }
}
