/*
 * Serializable pair of heights; min starts at 0, max at 100.
 */
using System;

namespace TellaDor.Services.SceneryService
{
    [Serializable]
    public class HeightRange
    {
        public float min;
        public float max = 100f;
    }
}
